// The game's sound effects. There are no clips here: a sound that would play (sound setting on) is recorded.
public class SoundMng
{
	private static readonly SoundMng instance = new SoundMng();

	/// <summary>
	/// Name of the most recent sound that passed the setting check; it stays empty until the first
	/// one.
	/// </summary>
	public string mLastSound = string.Empty;
	/// <summary>
	/// Grows by one for each sound that passes the setting check, so comparing it before and after
	/// an action shows whether anything sounded.
	/// </summary>
	public int mPlayCount;

	public static SoundMng GetInstance()
	{
		return instance;
	}

	/// <summary>
	/// Each public Play method comes here with a fixed name; with sound off, neither field changes.
	/// </summary>
	private void Play(string sound)
	{
		// The setting is read on every call, so changing it takes effect at the next sound.
		if (CommonPreference.GetInstance().GetSoundSetting())
		{
			mLastSound = sound;
			mPlayCount++;
		}
	}

	public void PlaySoundChangeScene() { Play("change_scene"); }
	public void PlaySoundWin() { Play("win"); }
	public void PlaySoundDanhBai() { Play("danh_bai"); }
	public void PlaySoundBocBai() { Play("boc_bai"); }
	public void PlaySoundHaBai() { Play("ha_bai"); }
	public void PlaySoundAnQuan() { Play("an_quan"); }
	public void PlaySoundFlipCard() { Play("flip_card"); }
	public void PlaySoundChipFly() { Play("chip_fly"); }
	public void PlaySoundBlindChange() { Play("blind_change"); }
	public void PlaySoundChat() { Play("chat"); }
	public void PlayPing() { Play("ping"); }
	public void PlaySoundDeal3() { Play("deal3"); }
	public void PlaySoundDeal10() { Play("deal10"); }
	public void PlaySoundDeal13() { Play("deal13"); }
}
