/// <summary>
/// Names the two ways of steering: by accelerometer or by simple controls.
/// </summary>
public enum ControlsType
{
    Accelerometer,
    Simple
}
