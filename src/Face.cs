/// <summary>
/// Named face kinds stored as ushort values, with Unknown as zero.
/// </summary>
public enum Face : ushort {
    Unknown=0, Normal=1, Critical=2, Light=3, Heavy=4, Fast=5, Metallic=6, Sighted=7, Explosive=8, Precise=9, Strong=10, Muddy=11
}
