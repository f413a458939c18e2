/*
 * Shows download progress for NextLevelName as a percentage while the login, register and play
 * buttons are hidden. Once that scene can be loaded, it shows the buttons and destroys itself.
 */
using UnityEngine;

public class CSGameTitleDownloadLabel : MonoBehaviour
{
  UILabel mLabel;
  public UIButton LoginButton;
  public UIButton RegisterButton;
  public UIButton PlayButton;
  public string NextLevelName = "LevelSelection";

  void Start()
  {
    LoginButton.gameObject.SetActive(false);
    RegisterButton.gameObject.SetActive(false);
    PlayButton.gameObject.SetActive(false);
    mLabel = GetComponent<UILabel>();
  }
  
  void Update()
  {
    if (Application.CanStreamedLevelBeLoaded(NextLevelName))
    {
      PlayButton.gameObject.SetActive(true);
      LoginButton.gameObject.SetActive(true);
      RegisterButton.gameObject.SetActive(true);
      Destroy(gameObject);
    }
    
    // P0 formats the 0 to 1 progress as a whole percent, so 0.456 shows as about 46 percent.
    float p = Application.GetStreamProgressForLevel(NextLevelName);
    mLabel.text = "Downloading: " + p.ToString("P0");
  }
}
