namespace link70Manager.Services;

public enum ProbeStatusKind
{
    Pending,
    Success,
    Failure,
}
