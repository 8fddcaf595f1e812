/// <summary>
/// Something that pours what it holds into a container (a mixture tilted over a bowl).
/// </summary>
public interface IPouring
{
	void BeginPouring();

	void PausePouring();

	bool IsPouring();
}
