// Stands in for the Oculus Integration's OVRInput: controller buttons, idle until a test presses one.
using System.Collections.Generic;

public static class OVRInput
{
    public enum Button { None }

    public enum Controller { None }

    public static readonly HashSet<(Button, Controller)> pressed = new HashSet<(Button, Controller)>();

    public static bool Get(Button button, Controller controller) => pressed.Contains((button, controller));
}

namespace Oculus
{
    // An empty namespace does not reach other assemblies; a type in it does.
    internal static class NamespaceMarker { }
}
