/// <summary>
/// How a zombie moves when no player is in reach: it chases the nearest player or wanders.
/// </summary>
public enum enumAIType
{
	MoveToTarget,
	Wander
}
