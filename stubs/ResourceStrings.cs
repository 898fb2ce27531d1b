// Stand-in for the program's own strings, which are hidden in its original build and are not
// part of this source. Nothing is decoded: every id answers a placeholder that names it.
public static class ResourceStrings
{
	public static string GetString (int id)
	{
		return "[" + id + "]";
	}

	public static string fqu (int id)
	{
		return GetString (id);
	}
}
