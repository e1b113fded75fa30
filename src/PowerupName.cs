public enum PowerupName
{
	rocket,
	shield,
	life
}
