// Stand-in for NGUI's UITable: the game only fetches it as a component.
public class UITable : UIWidgetContainer
{
}
