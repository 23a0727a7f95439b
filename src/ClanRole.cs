/// <summary>
/// A clan member's role, lowest first (roles are compared with &gt; and &gt;=); the server
/// sends it by name.
/// </summary>
public enum ClanRole
{
    None,
    Regular,
    Elder,
    General,
    CoChairman,
    ClanMaster
}
