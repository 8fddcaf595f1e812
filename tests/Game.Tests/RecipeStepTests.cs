using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// What the recipe steps show, with their objects built as the editor saved them: the lunch box's check mark.
/// </summary>
public class RecipeStepTests
{
	public RecipeStepTests()
	{
		TestGame.Reset();
		CameraManager.Init();
	}

	private static void SetField(object target, string name, object value)
	{
		for (System.Type type = target.GetType(); type != null; type = type.BaseType)
		{
			FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (field != null)
			{
				field.SetValue(target, value);
				return;
			}
		}
		throw new System.ArgumentException(name);
	}

	[Fact]
	public void TheLunchBoxCheckmarkMovesInPlaysItsAnimationAndCallsBackOnceItHasMovedOut()
	{
		GameObject checkmarkObject = new GameObject("LunchboxCheckmark");
		checkmarkObject.SetActive(false);
		checkmarkObject.AddComponent<MeshRenderer>();
		LunchboxCheckmark checkmark = checkmarkObject.AddComponent<LunchboxCheckmark>();
		Animation animation = checkmarkObject.AddComponent<Animation>();
		animation.clip = new AnimationClip { name = "Heart", length = 1f };
		SetField(checkmark, "m_Animation", animation);
		checkmarkObject.SetActive(true);
		bool disappeared = false;

		checkmark.Show(() => disappeared = true);
		TestGame.RunFrames(16);
		Assert.Equal(Vector3.zero, checkmark.transform.position);
		Assert.Equal(Vector3.one, checkmark.transform.localScale);
		Assert.True(animation.isPlaying);
		Assert.False(disappeared);

		TestGame.RunFrames(50);
		Assert.True(disappeared);
		Assert.Equal(new Vector3(0, 0, 1), checkmark.transform.localScale);
		Assert.True(checkmark.transform.position.x >= UnityEngine.Screen.width);
	}
}
