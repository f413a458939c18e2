/*
 * A radio prop you can click. When music is enabled, each click plays the next clip in
 * levelAudioClips on the main camera's AudioSource with looping on, going back to the first clip
 * after the last. The click also pushes the radio upward with a velocity change.
 */
using FullInspector;
using UnityEngine;

public class CSKitchenRadioView : BaseBehavior
{
  public AudioClip[] levelAudioClips;
  public int audioIndex;
  
  private void OnClick()
  {
    if (!CSConfig.wantMusic)
    {
      return;
    }
    
    AudioSource audioSource = Camera.main.GetComponent<AudioSource>();
    if (audioSource.isPlaying)
    {
      audioSource.Stop();
    }
    audioSource.clip = levelAudioClips[audioIndex];
    audioSource.loop = true;
    audioSource.Play();
    
    // Example: with 3 clips the index goes 0, 1, 2, 0.
    audioIndex++;
    if (audioIndex >= levelAudioClips.Length)
    {
      audioIndex = 0;
    }
    
    Rigidbody rigidbody = gameObject.GetComponent<Rigidbody>();
    rigidbody.AddForce(gameObject.transform.up * 5f, ForceMode.VelocityChange);
  }
}
