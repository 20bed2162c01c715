// Stands in for the maker's framework's guarded int; the game only declares fields of it.
public struct D_Int32 { }
