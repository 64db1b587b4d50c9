/// <summary>
/// Declares two enums: driver states (none, movable, immovable) and vehicle kinds.
/// </summary>
public enum DriverState
{
    None,
    Movable,
    Immovable
}

public enum VehicleType
{
    None,
    Car,
    Tank,
    Default
}
