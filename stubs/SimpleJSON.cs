// Stand-in for the SimpleJSON library: two game files import SimpleJSON and use nothing from it; the internal class only makes the namespace exist.
namespace SimpleJSON
{
	internal class Placeholder
	{
	}
}
