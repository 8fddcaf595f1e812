/*
 * Checks that SaveManager keeps values on disk. Saved values survive dropping the singletons and
 * loading again, a removal is kept, a save file edited on disk is refused and deleted, and an
 * encrypted key's name stays out of the plain Data file.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
	public SaveTests()
	{
		TestGame.Reset();
	}

	[Fact]
	public void ASavedValueIsReadBackAfterANewLoad()
	{
		SaveManager.Instance.Save("Score", 12);
		SaveManager.Instance.Save("Name", "Lunch");
		SaveManager.Instance.Save("Done", true);

		// Dropping the singletons makes the next Instance start empty, so Load has to read the
		// values back from the file.
		TestGame.ForgetSingletons();
		SaveManager.Instance.Load();

		Assert.Equal(12, SaveManager.Instance.Load("Score", 0));
		Assert.Equal("Lunch", SaveManager.Instance.Load("Name", string.Empty));
		Assert.True(SaveManager.Instance.Load("Done", false));
		Assert.True(SaveManager.Instance.ContainsKey("Score"));
		Assert.False(SaveManager.Instance.ContainsKey("Missing"));
	}

	[Fact]
	public void TheLastValueRemovedStaysRemovedAfterANewLoad()
	{
		SaveManager.Instance.Save("Score", 12);
		SaveManager.Instance.Remove("Score");

		TestGame.ForgetSingletons();
		SaveManager.Instance.Load();

		Assert.False(SaveManager.Instance.ContainsKey("Score"));
	}

	[Fact]
	public void ASaveFileThatNoLongerMatchesItsCopyIsRefusedAndDeleted()
	{
		SaveManager.Instance.Save("Score", 12);
		string saveFile = Path.Combine(TestGame.DataPath, "AppSaveFile", "SaveData.bsesf");
		// Replacing "12" with "99" in the file's text changes the saved value without updating
		// what it is checked against. Load therefore logs MISMATCHED_HASH, deletes the file and
		// leaves Score at its default.
		File.WriteAllText(saveFile, File.ReadAllText(saveFile).Replace("12", "99"));

		SaveManager.Instance.Load();

		Assert.Equal(0, SaveManager.Instance.Load("Score", 0));
		Assert.False(File.Exists(saveFile));
		Assert.Contains(Debug.History, line => line.Contains("MISMATCHED_HASH"));
	}

	[Fact]
	public void AnEncryptedKeyIsKeptOutOfTheSaveFile()
	{
		SaveManager.Instance.AddEncryptedKey("Secret");
		SaveManager.Instance.Save("Secret", 7);
		SaveManager.Instance.Save("Plain", 1);

		Assert.Equal(7, SaveManager.Instance.Load("Secret", 0));
		// Load still returns 7, while the key's name must not appear anywhere in the Data file.
		Assert.DoesNotContain("Secret", File.ReadAllText(Path.Combine(TestGame.DataPath, ".DalviNor", "Data")));

		SaveManager.Instance.Remove("Secret");
		// After Remove, Load falls back to the given default of 0.
		Assert.Equal(0, SaveManager.Instance.Load("Secret", 0));
	}
}
