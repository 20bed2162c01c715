// Stands in for the maker's framework's guarded int: a plain int wrapper.
public struct D_Int32
{
    int _v;
    public static implicit operator int(D_Int32 d) { return d._v; }
    public static implicit operator D_Int32(int v) { return new D_Int32 { _v = v }; }
    public override string ToString() { return _v.ToString(); }
}
