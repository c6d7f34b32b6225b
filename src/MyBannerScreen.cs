/// <summary>
/// Banner places for AdsMobMangr.SetBannerPosition.
/// </summary>
public enum MyBannerScreen
{
    OnTop,
    TopRight,
    Botom
}
