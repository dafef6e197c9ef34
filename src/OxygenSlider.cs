/*
 * Drains an oxygen gauge while the player is in a toxic cloud without a mask. Entering or staying
 * without a mask shows the slider and starts a Damage loop. Putting the mask on or leaving resets
 * the gauge to full and hides it, and a gauge at or below 0 makes the player respawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OxygenSlider : MonoBehaviour
{
    public GameObject Slider;
    public bool Manager = true;

    Slider _Slider;
    Player _Player;

    int _sliderState;
    bool _isInToxicCloud;

    public int DamagePoints;

    const int SliderMaxValue = 2000;
    // Use this for initialization
    void Start()
    {
        _Slider = Slider.GetComponent<Slider>();
        _sliderState = SliderMaxValue;
        _Player = GameObject.FindWithTag("Player").GetComponent<Player>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.CompareTag("Player") || _Player.hasMask)
            return;
        Slider.transform.localScale = Vector3.one;
        _isInToxicCloud = true;
        StartCoroutine(Damage());

    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            if (_Player.hasMask)
            {
                Slider.transform.localScale = Vector3.zero;
                _sliderState = SliderMaxValue;
                _Slider.value = _sliderState;
                _isInToxicCloud = false;
                StopAllCoroutines();
            }

            // _isInToxicCloud tells that a damage loop runs, so only one drains at a time.
            if (!_Player.hasMask && !_isInToxicCloud)
            {
                Slider.transform.localScale = Vector3.one;
                _isInToxicCloud = true;
                StartCoroutine(Damage());
            }
        }

        // Checked on every stay call for any collider, not only the player.
        if (_sliderState <= 0)
        {
            _Player.Respawn();
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (!collision.CompareTag("Player"))
            return;

        Slider.transform.localScale = Vector3.zero;
        _sliderState = SliderMaxValue;
        _Slider.value = _sliderState;
        _isInToxicCloud = false;
        StopAllCoroutines();
    }
    IEnumerator Damage()
    {
        // Each tick removes DamagePoints and then waits 2 seconds; with 200 points the first tick
        // lands at once, so the tenth reaches 0 after 18 seconds.
        _sliderState = _sliderState - DamagePoints;
        _Slider.value = _sliderState;
        yield return new WaitForSeconds(2);
        // The loop restarts itself only while _isInToxicCloud holds; StopAllCoroutines ends it
        // early.
        if (_isInToxicCloud)
            StartCoroutine(Damage());
    }
}
