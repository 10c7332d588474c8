/// <summary>
/// An empty class: it declares no fields, methods or state.
/// </summary>
public class CarList {
}
