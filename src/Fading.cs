using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the Image on this object toward opaque (direction 1) or clear (direction -1). A scene
/// starts by fading in; LoadScene waits for the time BeginFade returns before it loads.
/// </summary>
public class Fading : MonoBehaviour
{
    public float fadeSpeed = 0.8f;

    private int _fadeDir = -1;
    private Image _Image;

    void Start()
    {
        _Image = GetComponent<Image>();
    }

    void Update()
    {
        // Alpha moves by fadeSpeed per second and stays within 0..1.
        Color color = _Image.color;
        color.a = Mathf.Clamp01(color.a + _fadeDir * fadeSpeed * Time.deltaTime);
        _Image.color = color;
    }

    /// <summary>
    /// Returns the seconds a full fade takes at fadeSpeed.
    /// </summary>
    public float BeginFade(int direction)
    {
        _fadeDir = direction;
        return 1f / fadeSpeed;
    }
}
