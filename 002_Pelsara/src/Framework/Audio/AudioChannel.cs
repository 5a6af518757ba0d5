namespace Pelsara.Framework.Audio
{
	/// <summary>
	/// The mix a sound plays in; each channel has its own volume, so music and effects can be
	/// muted apart.
	/// </summary>
	public enum AudioChannel
	{
		Effects,
		Music
	}
}
