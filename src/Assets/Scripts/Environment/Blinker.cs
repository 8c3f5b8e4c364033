/*
 * Flashes a renderer and light on a fixed interval while the component is enabled, and loops a
 * siren clip on an AudioSource it adds on first need. Enabling lights the lamp and starts the
 * siren; stopping halts the audio and leaves the off material at zero intensity.
 */
using UnityEngine;

public class Blinker : MonoBehaviour
{
	public Material blinkOn;
    public Material blinkOff;
    public Light light;
    public AudioClip sirenClip;

    public float interval;

    public float lightIntensity;

    bool isOn;

    private float time;
    private bool blink;
    private Renderer rend;
    private AudioSource audioSource;

    // Use this for initialization
    void Awake () {
        rend = GetComponent<Renderer>();

        // The first flip comes one full interval after start.
        time = interval;

        light.enabled = false;
    }

    void OnEnable(){
        if(light)
            light.enabled = true;
        Play();    		
    }
    
    void OnDisable(){
        if(light)
            light.enabled = false;
        Stop();
    }
    
    // Update is called once per frame
    void Update () {
        // Counts down by frame time; an interval of 0.5 flips the state twice a second.
        if((time -= Time.deltaTime) <= 0f){
            time = interval;
            blink = !blink;
            rend.material = blink ? blinkOn : blinkOff;
            light.intensity = blink ? lightIntensity : 0;
        }
        
    }

    public void OnOff()
    {
        isOn = !isOn;

        if (isOn)
            Play();
        else
            Stop();
    }

    /// <summary>
    /// Changing enabled also runs OnEnable or OnDisable when the value differs.
    /// </summary>
    public void SetActive(bool enabled)
    {
        this.enabled = enabled;

        if (enabled)
            Play();
        else
            Stop();
    }

    void Play()
    {
        if (!audioSource)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
        audioSource.clip = sirenClip;
        audioSource.loop = true;

        audioSource.Play();
    }

    public void Stop()
    {
        if (!audioSource)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }

        audioSource.Stop();

        rend.material = blinkOff;
        light.intensity = 0;
    }
}
