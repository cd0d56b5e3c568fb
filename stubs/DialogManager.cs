// Stand-in for the native dialog plugin's DialogManager: prints the dialog and keeps its callback
// until the player answers (the host's yes and no commands).
using System;

public class DialogManager
{
	public static readonly DialogManager Instance = new DialogManager();

	string yesLabel = "Yes";
	string noLabel = "No";
	Action<bool> pending;

	public void SetLabel(string yes, string no, string close)
	{
		yesLabel = yes;
		noLabel = no;
	}

	public void ShowSelectDialog(string title, string message, Action<bool> callback)
	{
		Console.WriteLine("dialog: " + title + ": " + message + " [" + yesLabel + "/" + noLabel + "]");
		pending = callback;
	}

	// Returns false when no dialog is open.
	public bool Answer(bool yes)
	{
		Action<bool> callback = pending;
		pending = null;
		if (callback == null) return false;
		callback(yes);
		return true;
	}
}
