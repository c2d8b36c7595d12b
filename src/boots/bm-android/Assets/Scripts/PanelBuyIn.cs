// The poker buy-in popup (prefab "PanelBuyIn"): the same slider as PanelKoinSlider, min..max, OK calls back with the amount.
public class PanelBuyIn : PanelKoinSlider
{
}
