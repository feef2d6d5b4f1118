// Plain stand-in for the NGUI UI package's UISprite (an atlas sprite widget): only its widget color is used.
public class UISprite : UIWidget
{
}
