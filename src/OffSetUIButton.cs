/*
 * Shifts the button's sprite by m_DownOffset when a press is accepted, and shifts it back on
 * release, fire or cancel, keeping track of whether the shift is applied.
 */
using UnityEngine;

/// <summary>
/// A button whose sprite moves by an offset while it is held down.
/// </summary>
public class OffSetUIButton : UIButton
{
	#region Fields
	[SerializeField]
	protected Vector3 m_DownOffset = new Vector3(0f, -5f, 0f);

	private bool m_IsOffset;
	#endregion

	#region UIButton
	public override bool OnButtonDown()
	{
		bool isDown = base.OnButtonDown();
		if (isDown)
		{
			SetOffset(true);
		}
		return isDown;
	}

	public override void OnButtonUp()
	{
		SetOffset(false);
		base.OnButtonUp();
	}

	public override void OnButtonFire()
	{
		SetOffset(false);
		base.OnButtonFire();
	}

	public override void OnButtonCancel()
	{
		SetOffset(false);
		base.OnButtonCancel();
	}
	#endregion

	#region Private Methods
	private void SetOffset(bool isOffset)
	{
		// The flag stops the shift from stacking: a fire followed by an up moves the sprite back
		// only once.
		if (m_Sprite != null && m_IsOffset != isOffset)
		{
			m_Sprite.transform.localPosition += isOffset ? m_DownOffset : -m_DownOffset;
			m_IsOffset = isOffset;
		}
	}
	#endregion
}
