// Stand-in for NGUI's UITexture: a widget showing a whole texture; draws nothing.
public class UITexture : UIWidget
{
}
