/*
 * Plays sound effects and random chatter from AudioSource components it attaches to its own
 * GameObject, which follows the main camera each frame. The sources are built by doAddClips, at
 * most once per instance. Update calls it once a main camera exists, and playClip calls it if the
 * static list is still null. The static playClip and playChatter then reach the sources through
 * the shared static lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundHandler : MonoBehaviour {
	public static SoundHandler self;
	public AudioClip[] chatterClips;
	private bool addedClips=false;
	
	public AudioClip clip_crash;
	public AudioClip clip_crash_2;
	public AudioClip clip_button;
	public AudioClip clip_typewriter;
	public AudioClip clip_gear_up;
	public AudioClip clip_gear_down;
	public AudioClip clip_stall;
	public AudioClip clip_touch;
	public AudioClip clip_pop;
	public AudioClip clip_alarm;
	public AudioClip clip_seatbelt;

	/// <summary>
	/// The lists are static, so they outlive this instance; the next handler starts them afresh.
	/// </summary>
	static List<AudioSource> sources = null;
	static List<AudioSource> chatterSources=null;
	
	void doAddClips() {
		if(!addedClips) {
			addedClips = true;
			sources = null;
			chatterSources = null;

			foreach(AudioClip clip in chatterClips) {
				addChatter(clip);
			}
			
			addSource(clip_crash);
			addSource(clip_crash_2);
			addSource(clip_button);
			addSource(clip_typewriter);
			addSource(clip_gear_up);
			addSource(clip_gear_down);
			addSource(clip_stall);
			addSource(clip_touch);
			addSource(clip_pop);
			addSource(clip_alarm );
			addSource(clip_seatbelt );
		}
	}
	
	void Update () {
		if(Camera.main != null) {
			transform.position = Camera.main.transform.position;
			doAddClips();
		}
	}
	
	void Start() {
		self = this;
	}
	
	public static void playClip(AudioClip inClip, bool doPlay=true, bool doLoop=false, float pitch=1) {
		if(sources == null) {
			// Until Start sets self, no sources can be built and the call does nothing.
			if(self) {
				self.doAddClips();
			}
		}
		
		if(sources != null) {
			foreach(AudioSource source in sources) {
				// Every source whose clip matches is affected, so a clip assigned to two fields
				// plays on both; a null clip matches nothing.
				if(source != null && inClip != null && source.clip == inClip) {
					source.pitch = pitch;
					// Looping is only switched on here, never back off.
					if(doLoop) source.loop = true;
					if(doPlay) {
						source.Play();
					} else {
						source.Stop();
					}
				}
			}
		}
	}
	
	public static void playChatter() {
		if(chatterSources != null) {
			// Random.Range with int bounds excludes the upper one, so src is always a valid index,
			// and the list only exists once it holds a source.
			int src = Random.Range(0,chatterSources.Count);
			if(chatterSources[src] != null) {
				chatterSources[src].Play();
			}
		}
	}
	
	private void addChatter(AudioClip inClip) {
		AudioSource source =  gameObject.AddComponent<AudioSource>();
		source.rolloffMode = AudioRolloffMode.Linear;
		source.playOnAwake = false;
		source.clip = inClip;

		if(chatterSources==null) {
			chatterSources = new List<AudioSource>();
		}
		
		chatterSources.Add(source);
	}
	
	private void addSource(AudioClip inClip) {
		AudioSource source =  gameObject.AddComponent<AudioSource>();
		source.rolloffMode = AudioRolloffMode.Linear;
		source.playOnAwake = false;
		source.clip = inClip;
		
		if(sources==null) {
			sources = new List<AudioSource>();
		}
		
		sources.Add(source);
	}
}
