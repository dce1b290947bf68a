/*
 * Carries what a row needs to draw an icon in its normal and selected state: texture, size, offset
 * and tint for each, plus optional row data such as label text, toggle and selection flags, an
 * index and an edit mode. The short Init fills only the drawing fields. The long Init calls it and
 * then sets the rest. DeleteIcon is built on its first read and handed to every later caller.
 */
using syvelin.Unity;
using UnityEngine;

/// <summary>
/// An icon as a row shows it: a texture with its size, offset and tint, and a second texture for
/// the selected (on) state.
/// </summary>
public class IconModel
{
    /// <summary>
    /// Stays null until DeleteIcon is first read, which fills it.
    /// </summary>
    static IconModel _deleteIcon;

    public Texture2D Icon;
    public Vector2 IconTextureSize;
    public Vector2 IconTextureOffset;
    public Color32 IconTextureColor;
    public Texture2D IconSelected;
    public Vector2 IconSelectedTextureSize;
    public Vector2 IconSelectedTextureOffset;
    public Color32 IconSelectedTextureColor;
    public string text;
    public bool isToggle;
    public bool isSelected;
    public int index;
    public EEditMode editMode;

    // The stock delete icon: one instance, shared by every row that shows it.
    public static IconModel DeleteIcon
    {
        get
        {
            // Only the first read builds the icon. Every later read returns that same object, so a
            // change made to it shows on every row that uses it.
            if (_deleteIcon == null)
            {
                _deleteIcon = new IconModel();
                // The delete icon has no selected texture, unit size, no offset and a white tint
                // in both states.
                _deleteIcon.Init(new ResourcesManager().GetTexture2D("delete"), Vector3.one, Vector3.zero, Color.white, null, Vector3.one, Vector3.zero, Color.white);
            }
            return _deleteIcon;
        }
    }

    /// <summary>
    /// Size and offset arrive as Vector3 and keep only x and y. The z value is dropped.
    /// </summary>
    public void Init(Texture2D icon, Vector3 size, Vector3 offset, Color32 color, Texture2D iconSelected, Vector3 selectedSize, Vector3 selectedOffset, Color32 selectedColor)
    {
        Icon = icon;
        IconTextureSize = new Vector2(size.x, size.y);
        IconTextureOffset = new Vector2(offset.x, offset.y);
        IconTextureColor = color;
        IconSelected = iconSelected;
        IconSelectedTextureSize = new Vector2(selectedSize.x, selectedSize.y);
        IconSelectedTextureOffset = new Vector2(selectedOffset.x, selectedOffset.y);
        IconSelectedTextureColor = selectedColor;
    }

    public void Init(Texture2D icon, Vector3 size, Vector3 offset, Color32 color, Texture2D iconSelected, Vector3 selectedSize, Vector3 selectedOffset, Color32 selectedColor, string text, bool isToggle, bool isSelected, int index, EEditMode editMode)
    {
        // The drawing fields go through the shorter Init, so both overloads set them the same way.
        Init(icon, size, offset, color, iconSelected, selectedSize, selectedOffset, selectedColor);
        this.text = text;
        this.isToggle = isToggle;
        this.isSelected = isSelected;
        this.index = index;
        this.editMode = editMode;
    }
}
