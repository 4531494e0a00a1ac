/// <summary>
/// The names of the game's inputs as handed to cInput. On first use it defines their default
/// bindings and applies the sensitivities MenuStateController loaded from the settings.
/// </summary>
public static class InputManager
{
    public static readonly string ThrottleAxis = "Throttle";
    public static readonly string StrafeAxis = "Strafe";
    public static readonly string VerticalAxis = "Vertical";
    public static readonly string RollAxis = "Roll";
    public static readonly string PitchAxis = "Pitch";
    public static readonly string YawAxis = "Yaw";
    public static readonly string Boost = "Boost";
    public static readonly string FireLeft = "Fire Left";
    public static readonly string FireRight = "Fire Right";
    public static readonly string Reload = "Reload";
    public static readonly string Special = "Special";

    static InputManager()
    {
        cInput.SetAxis(ThrottleAxis, "S", "W");
        cInput.SetAxis(StrafeAxis, "A", "D");
        cInput.SetAxis(VerticalAxis, "LeftControl", "Space");
        cInput.SetAxis(RollAxis, "Q", "E");
        cInput.SetAxis(PitchAxis, "DownArrow", "UpArrow");
        cInput.SetAxis(YawAxis, "LeftArrow", "RightArrow");
        cInput.SetKey(Boost, "LeftShift");
        cInput.SetKey(FireLeft, "Mouse0");
        cInput.SetKey(FireRight, "Mouse1");
        cInput.SetKey(Reload, "R");
        cInput.SetKey(Special, "F");

        Sensitivity(ThrottleAxis, MenuStateController.throttleSensitivity);
        Sensitivity(StrafeAxis, MenuStateController.strafeSensitivity);
        Sensitivity(RollAxis, MenuStateController.rollSensitivity);
        Sensitivity(PitchAxis, MenuStateController.pitchSensitivity);
        Sensitivity(YawAxis, MenuStateController.yawSensitivity);
    }

    // 0 means the settings were not loaded yet; cInput then keeps its own default.
    static void Sensitivity(string axis, float value)
    {
        if (value > 0.0f)
            cInput.SetAxisSensitivity(axis, value);
    }
}
