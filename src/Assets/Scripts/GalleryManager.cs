using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls Image gallery viewer.
/// </summary>
public class GalleryManager : MonoBehaviour {

    /// <summary>
    /// List of images.
    /// </summary>
    Sprite[] images;

    /// <summary>
    /// Holds focused image.
    /// </summary>
    public int m_Tag = -1;

    /// <summary>
    /// Image viewer.
    /// </summary>
    public GameObject picViewer;

    /// <summary>
    /// Holds number of unlocked images.
    /// </summary>
    public int unlocked;

    /// <summary>
    /// Label to show user's hands won and lost.
    /// </summary>
    public Text txtLabel;

    /// <summary>
    /// Inits class.
    /// </summary>
	void Start () {
	    
	}

    /// <summary>
    /// Event is called every fraome
    /// </summary>
	void Update () {
	
	}

    /// <summary>
    /// Updates image viewer.
    /// </summary>
    public void updateGallery()
    {
        // Initialize number of images count.
        unlocked = PlayerPrefs.GetInt(Score.UNLOCKED_IMAGES, 1);

        // Only 26 gallery images exist, loaded as bg_beauty1 up to bg_beauty26.
        if (unlocked > 26)
        {
            unlocked = 26;
        }

        // A stored value of 0 or less gives an empty array. In that case m_Tag is not changed.
        images = new Sprite[unlocked];

		for (int i = 0; i < images.Length; i++)
        {
            images[i] = Resources.Load<Sprite>("images/bg_beauty" + (i + 1));
        }

        // Initialize first image.
        if (images != null && images.Length > 0)
        {
            picViewer.GetComponent<Image>().sprite = images[0];
            m_Tag = 0;
        }

        // The label is 1-based. For example, m_Tag 0 with 3 unlocked shows "1 / 3".
        txtLabel.text = (m_Tag + 1) + " / " + unlocked;
    }

    /// <summary>
    /// Event to be triggered when user pressed any of the images.
    /// </summary>
    /// <param name="obj">GameObject pressed</param>
    public void galleryNavigator(GameObject obj)
    {
        UIManager.PlaySound(UIManager.SoundEnum.CLICK);

		int _tag = m_Tag;
		switch (obj.name)
		{
    		// The bounds keep _tag between 0 and Length - 1 before it is used as an index.
    		case "Next": { if (_tag < images.Length - 1) { _tag++; } } break;
    		case "Previous": { if (_tag > 0) { _tag--; } } break;
    		case "Last": { if (unlocked > 0) { _tag = unlocked - 1; } } break;
    		case "First": { _tag = 0; } break;
		}

        if (images.Length > 0)
        {
            picViewer.GetComponent<Image>().sprite = images[_tag];
            m_Tag = _tag;
        }

        txtLabel.text = (m_Tag + 1) + " / " + unlocked;
    }

    /// <summary>
    /// Clears images from display.
    /// </summary>
    /// <param name="obj">GameObject to hide</param>
    public void ClearGallery(GameObject obj)
    {
        m_Tag = -1;
        // Once the key is deleted, updateGallery falls back to its default of 1 unlocked image.
        PlayerPrefs.DeleteKey(Score.UNLOCKED_IMAGES);
        updateGallery();
        obj.SetActive(false);
    }
}
