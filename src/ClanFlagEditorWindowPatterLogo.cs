/*
 * Shows one pattern or logo texture as a clickable entry and reports its index to the selector
 * that created it.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class ClanFlagEditorWindowPatterLogo : MonoBehaviour {

    public void Initialize(ClanFlagEditorSelectWindowPatterLogoSelector _manager,Texture2D _texture,int _index){
            button = GetComponent<RebornButton>();
            image = GetComponent<Image>();
            button.OnClickEvent += Button_OnClickEvent;
            manager = _manager;
            texture = _texture;
            // The sprite spans the whole texture with a centered pivot.
            image.sprite = Sprite.Create(texture, new Rect(0,0,texture.width,texture.height),new Vector2(0.5f,0.5f));
            index = _index;
    }

    private void Button_OnClickEvent (GameObject _source)
    {
        manager.OnPatternLogoChange(index);
    }
}
