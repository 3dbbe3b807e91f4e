using UnityEngine;

/// <summary>
/// Each Awake overwrites the static instance, so the most recently loaded AudioManager is the one
/// that gets used.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;
    internal AudioSource musicSource; //Referencia al AS que reproduce la música
    internal AudioSource soundSource; //Referencia al AS que reproduce los sonidos SFX
    public AudioClip[] music; //Array con las diferentes melodías que tendrá el juego

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The child order matters: child 0 must hold the music AudioSource and child 1 the SFX
    /// AudioSource.
    /// </summary>
    private void Start()
    {
        //Se busca el objeto hijo del AudioManager que tiene el componente de AS
        //y se guarda su referencia
        musicSource = transform.GetChild(0).GetComponent<AudioSource>();

        //Se busca el objeto hijo del AudioManager que tiene el componente de AS
        //y se guarda su referencia
        soundSource = transform.GetChild(1).GetComponent<AudioSource>();

        // The first clip in the array is the default track, so the array must not be empty.
        PlayMusic(music[0]);
    }

    /// <summary>
    /// Función que se encarga de reproducir una música en concreto
    /// </summary>
    /// <param name="_clip">Música que se quiere reproducir</param>
    public void PlayMusic(AudioClip _clip)
    {
        musicSource.clip = _clip;
        musicSource.Play();
        // Loop is set after Play, but the clip still loops because the flag is read while the clip
        // plays.
        musicSource.loop = true;
    }

    /// <summary>
    /// Función que se encarga de reproducir un sonido en concreto
    /// </summary>
    /// <param name="_clip"> Sonido que se quiere reproducir</param>
    public void PlaySound(AudioClip _clip)
    {
        // PlayOneShot lets sounds overlap without replacing the clip that is already playing.
        soundSource.PlayOneShot(_clip);
    }

}
