// Stand-in for TextMeshPro: TextMeshProUGUI, a TextMeshPro label on a UI canvas.
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
