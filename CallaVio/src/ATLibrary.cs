/// <summary>
/// Declares an empty internal class with no fields or methods.
/// </summary>
internal class ATLibrary {
}
