/// <summary>
/// What an AskDialog asks about. The numbers are Persistent.AskDialogOptionSelected's options.
/// </summary>
public static class askDialogType {
	public const int ASSISTED_AUTOPILOT = 0;
}
