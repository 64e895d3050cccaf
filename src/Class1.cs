/// <summary>
/// Declares a class with no members.
/// </summary>
class EmptyClass
{
}
