/*
 * Keeps a single global audio manager for music, ambient sound and effects. The music and effect
 * on/off flags are saved to and loaded from local storage through ES2. Music volume changes go
 * through one tracked fade coroutine, which can be followed by a callback that starts the next
 * clip. Short effects rotate through a pool of audio sources on fxRoot so several can overlap,
 * singleSound plays one sound at a time, and loopSound replaces its clip on each request.
 * PlayAnimalFX picks a random clip by voice type and sound kind.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour {

    public AudioSource musicSource;
    public AudioSource embientSound;
    public AudioSource singleSound;              // 반복 재생되지 않는 효과음
    public AudioSource loopSound;                // 무한 반복 재생되는 경우

    public enum StartMode { FadeIn_Start, FadInAndFadeOut_Start, Immediately }
    public enum AnimalSFX { Happy, Question, Reply, Sad, Ouch }

    /// <summary>
    /// Set by the first Awake; any later instance destroys its GameObject.
    /// </summary>
    public static SoundManager instance = null;
    public ScriptableObjectSoundList bgmSoundList;
    public ScriptableObjectSoundList fxSoundList;
    public ScriptableObjectSoundList embientSoundList;

    /// <summary>
    /// Saved by SaveToLocal and loaded in Awake. Only these two flags are stored; the volumes are
    /// not.
    /// </summary>
    public bool bgmOn = true;
    public bool fxOn = true;
    public float bgmVolume = 1.0f;
    public float fxVolume = 1.0f;
    public float embientVolume = 1.0f;

    public AudioClip[] animal_cute_Happy;
    public AudioClip[] animal_cute_Question;
    public AudioClip[] animal_cute_Reply;
    public AudioClip[] animal_cute_Sad;
    public AudioClip[] animal_cute_Ouch;

    public AudioClip[] animal_heavy_Happy;
    public AudioClip[] animal_heavy_Question;
    public AudioClip[] animal_heavy_Reply;
    public AudioClip[] animal_heavy_Sad;
    public AudioClip[] animal_heavy_Ouch;

    public AudioClip[] animal_cheerful_Happy;
    public AudioClip[] animal_cheerful_Question;
    public AudioClip[] animal_cheerful_Reply;
    public AudioClip[] animal_cheerful_Sad;
    public AudioClip[] animal_cheerful_Ouch;

    public AudioClip[] animal_girly_Happy;
    public AudioClip[] animal_girly_Question;
    public AudioClip[] animal_girly_Reply;
    public AudioClip[] animal_girly_Sad;
    public AudioClip[] animal_girly_Ouch;

    public AudioClip[] animal_relaxed_Happy;
    public AudioClip[] animal_relaxed_Question;
    public AudioClip[] animal_relaxed_Reply;
    public AudioClip[] animal_relaxed_Sad;
    public AudioClip[] animal_relaxed_Ouch;

    /// <summary>
    /// Name of the music last requested. The fade callbacks read it to load the new clip after the
    /// old one fades out.
    /// </summary>
    string currentBGM;

    /// <summary>
    /// The fade that PlayMusic and StopMusic stop before they start their own.
    /// </summary>
    IEnumerator VolumeFadeCoroutine;

    // fx sound
    private static int MAX_FXSOUND = 5;

    public GameObject fxRoot;
    /// <summary>
    /// Pool of MAX_FXSOUND sources filled by Init. currentFxIndex points at the next source to use
    /// and wraps to 0, so a sixth overlapping effect restarts the source used five plays earlier.
    /// </summary>
    List<AudioSource> fxAudioSourceList;
    int currentFxIndex;

    void Awake()
    {
         // 싱글톤 구현 부분
        if (instance == null) {
            instance = this;
        }else if (instance != this) {
            Destroy(gameObject);
        }

        // The saved flags are loaded before the toggles below apply them to the sources.
        if (ES2.Exists("soundManager.gd")) {
            LoadFromLocal();
        }

        Init();

        BGM_Toggle(bgmOn);
        FX_Toggle(fxOn);
    }

    public void LoadFromLocal() {
        using (ES2Reader reader = ES2Reader.Create("soundManager.gd")) {
            bgmOn = reader.Read<bool>("bgmOn");
            fxOn = reader.Read<bool>("fxOn");
        }
    }

    /// <summary>
    /// Writes bgmOn and fxOn under the same keys that LoadFromLocal reads.
    /// </summary>
    public void SaveToLocal() {
        ES2Writer writer = ES2Writer.Create("soundManager.gd");
        writer.Write(bgmOn, "bgmOn");
        writer.Write(fxOn, "fxOn");
        writer.Save(false);
    }

    void Init() {
        fxAudioSourceList = new List<AudioSource>();
        for (int i = 0; i < MAX_FXSOUND; i++) {
            fxAudioSourceList.Add(fxRoot.AddComponent<AudioSource>());
        }
    }

    /// <summary>
    /// Disabling the source makes every play path that checks musicSource.enabled skip Play.
    /// </summary>
    public void BGM_Toggle(bool on) {
        musicSource.enabled = on;
    }

    /// <summary>
    /// The pooled effect sources are not toggled here; PlayFx and RandomizeSfx check fxOn instead.
    /// </summary>
    public void FX_Toggle(bool on) {
        embientSound.enabled = on;
        singleSound.enabled = on;
        loopSound.enabled = on;
    }

    // music sound
    public void PlayMusic(string bgmName, StartMode startMode) {
        // Only the fade held in this field can be stopped; SetBGM_volume overwrites it without
        // stopping the old fade, so two fades can overlap.
        if (VolumeFadeCoroutine != null) { 
            StopCoroutine(VolumeFadeCoroutine);
        }
        currentBGM = bgmName;
        // FadeIn_Start fades the current music to 0 over 1 second. PlayMusic() then sets bgmVolume
        // and starts the new clip at full level.
        if (startMode == StartMode.FadeIn_Start) {
            VolumeFadeCoroutine = VolumeFade(musicSource, 0, 1.0f, PlayMusic);
            StartCoroutine(VolumeFadeCoroutine);
        } else if (startMode == StartMode.FadInAndFadeOut_Start) {
            VolumeFadeCoroutine = VolumeFade(musicSource, 0, 1.5f, FadeOutWrapper);
            StartCoroutine(VolumeFadeCoroutine);
        } else if (startMode == StartMode.Immediately) {
            PlayMusic();
        }
    }

    public string GetCurrentBGMname() {
        return currentBGM;
    }

    void FadeOutWrapper() {
        musicSource.clip = bgmSoundList.get(currentBGM);
        // The clip is assigned even when music is off; only Play is skipped.
        if (musicSource.enabled) {
            musicSource.Play();
        }
        VolumeFadeCoroutine = VolumeFade(musicSource, bgmVolume, 1.5f, null);
        StartCoroutine(VolumeFadeCoroutine);
    }

    void PlayMusic() {       
        musicSource.volume = bgmVolume;
        musicSource.clip = bgmSoundList.get(currentBGM);
        if (musicSource.enabled) {
            musicSource.Play();
        }
    }
    // embient sound
    public void PlayEmbientSound(string embientName) {
        if (embientSound.enabled) {
            embientSound.volume = embientVolume;
            embientSound.clip = embientSoundList.get(embientName);
            embientSound.Play();
        }
    }

    public void StopEmbientSound() {
        if (embientSound.enabled) {
            embientSound.Stop();
        }
    }

    /// <summary>
    /// Fades the volume to 0 over fadeTime but leaves the source playing at that level; it is not
    /// stopped.
    /// </summary>
    public void StopMusic(float fadeTime) {
        if (VolumeFadeCoroutine != null) {
            StopCoroutine(VolumeFadeCoroutine);
        }
        VolumeFadeCoroutine = VolumeFade(musicSource, 0, fadeTime, null);
        StartCoroutine(VolumeFadeCoroutine);
    }

    /// <summary>
    /// The stored bgmVolume is the level that later PlayMusic calls and fade-ins return to.
    /// </summary>
    public void SetBGM_volume(float volume) {
        bgmVolume = volume;
        VolumeFadeCoroutine = VolumeFade(musicSource, volume, 0.5f, null);
        StartCoroutine(VolumeFadeCoroutine);
    }

    /// <summary>
    /// Interpolates from the volume at the moment the fade starts, not from a fixed value. Fading
    /// from 1 to 0 over 1.5 seconds gives 0.5 at 0.75 seconds. The final assignment makes the end
    /// value exact even when the last frame stops short, and only then is afterFunc run.
    /// </summary>
    IEnumerator VolumeFade(AudioSource audio, float destVolume, float time, System.Action afterFunc) {
        float elapsedTime = 0.0f;
        float startVoluem = audio.volume;

        while (elapsedTime <= time) {
            audio.volume = Mathf.Lerp(startVoluem, destVolume, elapsedTime / time);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        audio.volume = destVolume;
        if (afterFunc != null) {
            afterFunc();
        }
    }

    public float GetMusicPlayLength(string bgmName) {
        return bgmSoundList.get(bgmName).length;
    }

    // effect sound
    public void PlayFx(string soundName) {
        PlayFx(soundName, fxVolume);
    }

    /// <summary>
    /// Each call takes the pool slot at currentFxIndex and then advances it. With five sources,
    /// plays 1 to 5 use slots 0 to 4, and play 6 reuses slot 0.
    /// </summary>
    public void PlayFx(string soundName, float volume) {
        if (fxOn) {
            AudioClip audioClip = fxSoundList.get(soundName);
            if (audioClip != null) {
                fxAudioSourceList[currentFxIndex].clip = fxSoundList.get(soundName);
                fxAudioSourceList[currentFxIndex].volume = volume;
                fxAudioSourceList[currentFxIndex].Play();
                if (currentFxIndex < fxAudioSourceList.Count - 1) {
                    currentFxIndex++;
                } else {
                    currentFxIndex = 0;
                }
            } else {
                Debug.LogError("soundName:" + soundName + "이 리스트에 없습니다.");
            }
        }
    }

    public void PlaySingleFx(string soundName) {
        // A request that arrives while singleSound is still playing is dropped rather than cutting
        // off the current sound.
        if (!singleSound.isPlaying && singleSound.enabled) {
            singleSound.clip = fxSoundList.get(soundName);
            singleSound.Play();
        }
    }

    public void StopLoopingFx() {
        if (loopSound.enabled) {
            loopSound.Stop();
        }
    }

    /// <summary>
    /// Replaces whatever loopSound is playing. The fxVolume parameter hides the field of the same
    /// name.
    /// </summary>
    public void PlayLoopingFx(string soundName, float fxVolume) {
        if (loopSound.enabled) {
            loopSound.volume = fxVolume;
            loopSound.clip = fxSoundList.get(soundName);
            loopSound.Play();
        }
    }

    /// <summary>
    /// Expects a non-empty array. Random.Range with int bounds excludes the upper bound, so every
    /// index from 0 to Length - 1 can be chosen.
    /// </summary>
    void PlayLoopingFx(AudioClip[] clips, float fxVolume) {
        if (loopSound.enabled) {
            int randIndex = Random.Range(0, clips.Length);
            AudioClip clip = clips[randIndex];

            loopSound.volume = fxVolume;
            loopSound.clip = clip;
            loopSound.Play();
        }
    }

    public void Start() {
    }

    /// <summary>
    /// For each voice type, Happy, Question and Ouch go to the overlapping pool, Reply to
    /// singleSound and Sad to loopSound, all at fxVolume. A voice type not listed here plays
    /// nothing.
    /// </summary>
    public void PlayAnimalFX(AnimalSFX SFXtype, VoiceType voiseType) {
        if (voiseType == VoiceType.cute) {
            if (SFXtype == AnimalSFX.Happy) {
                RandomizeSfx(animal_cute_Happy, fxVolume);
            } else if (SFXtype == AnimalSFX.Question) {
                RandomizeSfx(animal_cute_Question, fxVolume);
            } else if (SFXtype == AnimalSFX.Reply) {
                RandomizeSingleSfx(animal_cute_Reply, fxVolume);
            } else if (SFXtype == AnimalSFX.Sad) {
                PlayLoopingFx(animal_cute_Sad, fxVolume);
            } else if (SFXtype == AnimalSFX.Ouch) {
                RandomizeSfx(animal_cute_Ouch, fxVolume);
            }
        } else if (voiseType == VoiceType.cheerful) {
            if (SFXtype == AnimalSFX.Happy) {
                RandomizeSfx(animal_cheerful_Happy, fxVolume);
            } else if (SFXtype == AnimalSFX.Question) {
                RandomizeSfx(animal_cheerful_Question, fxVolume);
            } else if (SFXtype == AnimalSFX.Reply) {
                RandomizeSingleSfx(animal_cheerful_Reply, fxVolume);
            } else if (SFXtype == AnimalSFX.Sad) {
                PlayLoopingFx(animal_cheerful_Sad, fxVolume);
            } else if (SFXtype == AnimalSFX.Ouch) {
                RandomizeSfx(animal_cheerful_Ouch, fxVolume);
            }
        } else if (voiseType == VoiceType.girly) {
            if (SFXtype == AnimalSFX.Happy) {
                RandomizeSfx(animal_girly_Happy, fxVolume);
            } else if (SFXtype == AnimalSFX.Question) {
                RandomizeSfx(animal_girly_Question, fxVolume);
            } else if (SFXtype == AnimalSFX.Reply) {
                RandomizeSingleSfx(animal_girly_Reply, fxVolume);
            } else if (SFXtype == AnimalSFX.Sad) {
                PlayLoopingFx(animal_girly_Sad, fxVolume);
            } else if (SFXtype == AnimalSFX.Ouch) {
                RandomizeSfx(animal_girly_Ouch, fxVolume);
            }
        } else if (voiseType == VoiceType.heavy) {
            if (SFXtype == AnimalSFX.Happy) {
                RandomizeSfx(animal_heavy_Happy, fxVolume);
            } else if (SFXtype == AnimalSFX.Question) {
                RandomizeSfx(animal_heavy_Question, fxVolume);
            } else if (SFXtype == AnimalSFX.Reply) {
                RandomizeSingleSfx(animal_heavy_Reply, fxVolume);
            } else if (SFXtype == AnimalSFX.Sad) {
                PlayLoopingFx(animal_heavy_Sad, fxVolume);
            } else if (SFXtype == AnimalSFX.Ouch) {
                RandomizeSfx(animal_heavy_Ouch, fxVolume);
            }
        }  else if (voiseType == VoiceType.relaxed) {
            if (SFXtype == AnimalSFX.Happy) {
                RandomizeSfx(animal_relaxed_Happy, fxVolume);
            } else if (SFXtype == AnimalSFX.Question) {
                RandomizeSfx(animal_relaxed_Question, fxVolume);
            } else if (SFXtype == AnimalSFX.Reply) {
                RandomizeSingleSfx(animal_relaxed_Reply, fxVolume);
            } else if (SFXtype == AnimalSFX.Sad) {
                PlayLoopingFx(animal_relaxed_Sad, fxVolume);
            } else if (SFXtype == AnimalSFX.Ouch) {
                RandomizeSfx(animal_relaxed_Ouch, fxVolume);
            }
        }
    }

    /// <summary>
    /// The Unity null check on clip skips unassigned array entries without advancing the pool
    /// index.
    /// </summary>
    public void RandomizeSfx(AudioClip[] clips, float volume) {
        if (fxOn) { 
            // 배열 길이 만큼 랜덤 숫자
            int randIndex = Random.Range(0, clips.Length);
            AudioClip clip = clips[randIndex];

            // 사운드가 있다면
            if (clip) {
                fxAudioSourceList[currentFxIndex].clip = clip;
                fxAudioSourceList[currentFxIndex].volume = volume;
                fxAudioSourceList[currentFxIndex].Play();
                if (currentFxIndex < fxAudioSourceList.Count - 1) {
                    currentFxIndex++;
                } else {
                    currentFxIndex = 0;
                }
            }
        }
    }

    /// <summary>
    /// Gated by singleSound.enabled, which FX_Toggle sets, rather than by fxOn.
    /// </summary>
    void RandomizeSingleSfx(AudioClip[] clips, float volume) {
        // 배열 길이 만큼 랜덤 숫자
        int randIndex = Random.Range(0, clips.Length);
        AudioClip clip = clips[randIndex];

        if (!singleSound.isPlaying && singleSound.enabled) {
            singleSound.clip = clip;
            singleSound.Play();
        }
    }
}
