/// <summary>
/// Whether a sound lowers the others while it plays.
/// </summary>
public enum SoundDuckingSetting
{
	DoNotDuck
}
