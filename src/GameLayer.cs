/// <summary>
/// Gives Unity layer 17 a name, for abandoned props.
/// </summary>
public enum GameLayer
{
	AbandonedProp = 17
}
