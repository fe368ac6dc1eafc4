// Stands in for the phone's native tools plug-in: the toast message prints instead.
using System;

public static class NativeTools {
	public static void doToast(string message) {
		Console.WriteLine("Toast: " + message);
	}
}
