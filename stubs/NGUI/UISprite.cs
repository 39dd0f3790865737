// Stands in for the NGUI kit: a sprite drawn from an atlas by name.
public class UISprite : UIWidget
{
	public string spriteName;
	public float fillAmount = 1f;
}
