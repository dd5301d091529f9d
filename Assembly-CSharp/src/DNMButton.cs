/// <summary>
/// The game's button: an NGUI button with the name of its click sound.
/// </summary>
public class DNMButton : UIButton
{
	public string clickSoundName;
}
