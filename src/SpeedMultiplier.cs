public enum SpeedMultiplier
{
	slow,
	medium,
	fast
}
