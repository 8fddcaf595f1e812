/// <summary>
/// Something pressed through a ButtonComponent: down when a touch begins on it (true to claim the touch), up then
/// fired when the touch ends on it, cancelled when the touch leaves it.
/// </summary>
public interface IButton
{
	bool OnButtonDown();

	void OnButtonUp();

	void OnButtonFire();

	void OnButtonCancel();
}
