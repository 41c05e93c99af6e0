public enum ItemSet
{
	Nothing = 0
}
