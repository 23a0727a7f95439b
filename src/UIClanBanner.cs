/*
 * Draws one clan banner, from a ClanBanner value or from a string that the ClanBanner constructor
 * parses, by pushing shape, sprites and colours onto optional flag and icon images and an optional
 * level display. Each colour channel carries a swatch index, converted against the height of a
 * material's swatch texture, rather than a visible colour.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class UIClanBanner : MonoBehaviour
{
    public string BannerBase64
    {
        get { return bannerData.ToBase64();}
    }

    public void RefreshContent(object payload, int _level = 0)
    {
        if (payload != null)
        {
            // These are exact type checks, so a payload of any other type keeps the previous
            // bannerData and simply redraws it.
            if (payload.GetType() == typeof(ClanBanner))
            {
                bannerData = (ClanBanner) payload;
            }
            else if (payload.GetType() == typeof(string))
            {
                bannerData = new ClanBanner((string) payload);
            }

            if (flagImage != null)
            {
                // The swatch texture's row count is passed to ConvertSwatchIndex together with
                // each stored swatch.
                swatchCount = flagImage.material.GetTexture("_Swatch").height;
                
                flagImage.MaskIndex = bannerData.shape;
                flagImage.sprite = UIClan.GetBannerPattern(bannerData.pattern);
                // Red and green hold the two pattern swatches and blue holds the trim swatch,
                // which the icon below shares.
                flagImage.color = new Color32(
                    ClanBanner.ConvertSwatchIndex(bannerData.patternSwatch1, swatchCount),
                    ClanBanner.ConvertSwatchIndex(bannerData.patternSwatch2, swatchCount), 
                    ClanBanner.ConvertSwatchIndex(bannerData.trimSwatch, swatchCount),
                    255);
            }

            if (iconImage != null)
            {
                // This reads flagImage's material when flagImage is set, otherwise iconImage's own.
                Material swatchSource = flagImage != null ? flagImage.material : iconImage.material;
                swatchCount = swatchSource.GetTexture("_Swatch").height;
                iconImage.MaskIndex = bannerData.shape;
                iconImage.sprite = UIClan.GetBannerIcon(bannerData.icon);
                iconImage.color = new Color32(
                    ClanBanner.ConvertSwatchIndex(bannerData.iconSwatch1, swatchCount),
                    ClanBanner.ConvertSwatchIndex(bannerData.iconSwatch2, swatchCount), 
                    ClanBanner.ConvertSwatchIndex(bannerData.trimSwatch, swatchCount),
                    255);
            }
            
            if (level != null)
            {
                // Redrawing resets the experience shown to 0; ConfigureXpBar sets a real value.
                level.ConfigureComponent(_level, 0);
            }
        }
    }

    public void ConfigureXpBar(int _level, int _xp)
    {
        if (level != null)
        {
            level.ConfigureComponent(_level, _xp);
        }
    }
}
