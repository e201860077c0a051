namespace link70Manager.Services;

public enum ProbeStatusKind
{
    Pending,
    Success,
    Failure,
}

/// <summary>
/// Where the probe of a device stands, with the error of a failed one.
/// </summary>
public record DeviceProbeStatus(ProbeStatusKind Kind, string? ErrorMessage)
{
    /// <summary>
    /// Pending carries no error, so one shared instance serves every device.
    /// </summary>
    public static DeviceProbeStatus Pending { get; } = new(ProbeStatusKind.Pending, null);

    public static DeviceProbeStatus Success() => new(ProbeStatusKind.Success, null);

    public static DeviceProbeStatus Failure(string errorMessage) => new(ProbeStatusKind.Failure, errorMessage);
}
