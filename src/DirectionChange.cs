/// <summary>
/// Five directions: NONE, the default value, then LEFT, RIGHT, UP and DOWN.
/// </summary>
public enum DirectionChange {
	NONE,
	LEFT,
	RIGHT,
	UP,
	DOWN
}
