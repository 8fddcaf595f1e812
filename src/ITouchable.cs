/// <summary>
/// Something that takes touches through a TouchableComponent: it claims a touch by returning true when it begins,
/// then follows it until it ends or is cancelled.
/// </summary>
public interface ITouchable
{
	bool OnTouchBegan(TouchEvent evt);

	void OnTouchMoved(TouchEvent evt);

	void OnTouchEnded(TouchEvent evt);
}
