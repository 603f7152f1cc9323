/*
 * Copies the fade alpha onto the image each frame, keeping its RGB, so the panel's opacity follows
 * FadeManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadePanelViewer : MonoBehaviour
{
    [SerializeField] private Image image;
    [SerializeField] private FadeManager fadeManager;

    void Update()
    {
        image.color = new Color(image.color.r, image.color.g, image.color.b, fadeManager.FadePanelAlpha);
    }
}
