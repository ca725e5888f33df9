// Stand-in for 2D Toolkit (tk2d) sprites, text meshes and UI items. Nothing is drawn: a sprite
// keeps its collection and sprite id, a text mesh its text, and a UI item raises OnClick when tapped.
using System;
using UnityEngine;

public class tk2dSpriteCollectionData
{
    /// <summary>The sprite names in id order.</summary>
    public string[] spriteNames;
}

public class tk2dBaseSprite : MonoBehaviour
{
    public tk2dSpriteCollectionData Collection;
    public int spriteId;
    public Vector3 scale = new Vector3(1, 1, 1);

    public string CurrentSpriteName { get { return Collection.spriteNames[spriteId]; } }

    public void SetSprite(string name)
    {
        int id = Array.IndexOf(Collection.spriteNames, name);
        if (id >= 0) spriteId = id;
    }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite { }

public class tk2dSpriteAnimator : MonoBehaviour
{
    /// <summary>Plays the default clip; the stand-in draws no frames.</summary>
    public void Play() { }
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
}

public class tk2dUIItem : MonoBehaviour
{
    public event Action OnClick;

    public void SimulateClick()
    {
        if (OnClick != null) OnClick();
    }
}
