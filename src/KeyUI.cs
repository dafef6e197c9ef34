/*
 * Shows the key icon on a UI Image: GameMaster's hasKey setter calls ChangeKeySprite, which picks
 * KeyOn or KeyOff and does nothing before Start has found the Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyUI : MonoBehaviour {
    public Sprite KeyOn;
    public Sprite KeyOff;

    Image _image;
	// Use this for initialization
	public void Start () {
        _image = gameObject.GetComponent<Image>();
	}

    public void ChangeKeySprite(bool state)
    {
        if(null == _image)
        {
            return;
        }

        if (state)
        {
            _image.sprite = KeyOn;
        }

        if (!state)
        {
            _image.sprite = KeyOff;
        }
    }
}
