/// <summary>
/// Three choices, LEFT, RIGHT or BOTH, with LEFT the default value.
/// </summary>
public enum MenuSelectorPointType {
	LEFT,
	RIGHT,
	BOTH
}
