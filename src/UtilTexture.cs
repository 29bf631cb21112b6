/*
 * Static helpers for Unity renderers and textures: set alpha on mesh or sprite materials down a
 * hierarchy, build solid or cleared textures, copy one, and pick a rounded-corner texture sized to
 * the screen.
 */
using UnityEngine;

public class UtilTexture {

    /// <summary>
    /// If the object itself has a MeshRenderer, only that renderer changes; otherwise every
    /// MeshRenderer below it is set, each through a call that takes the first branch.
    /// </summary>
    public static void changeRenderAlpha(GameObject o, float alpha)
    {
        MeshRenderer r = o.GetComponent<MeshRenderer>();
        if(r != null)
        {
            Color c = r.material.color;
            c.a = alpha;
            r.material.color = c;
        }
        else
        {
            MeshRenderer[] ms = o.GetComponentsInChildren<MeshRenderer>();

            foreach (MeshRenderer m in ms)
                changeRenderAlpha(m.gameObject, alpha);
        }
    }

    /// <summary>
    /// Unlike the mesh version, this sets its own sprite and then recurses into descendant sprites,
    /// skipping itself so it does not recurse forever.
    /// </summary>
    public static void changeSpriteRenderAlpha(GameObject o, float alpha)
    {
        SpriteRenderer r = o.GetComponent<SpriteRenderer>();
        if (r != null)
        {
            Color c = r.material.color;
            c.a = alpha;
            r.material.color = c;
        }

        SpriteRenderer[] sp = o.GetComponentsInChildren<SpriteRenderer>();

        foreach (SpriteRenderer m in sp)
        {
            if (m.gameObject == o)
                continue;

            changeSpriteRenderAlpha(m.gameObject, alpha);
        }
    }

    public static Texture2D makeTexture(Color color, int x, int y)
    {
        Texture2D t = new Texture2D(x, y);
        for (int i = 0; i < x; i++)
        {
            for (int j = 0; j < y; j++)
            {
                t.SetPixel(i, j, color);
            }
        }

        // Apply uploads the SetPixel writes to the GPU; clearTexture leaves that step to its
        // caller.
        t.Apply();
        t.wrapMode = TextureWrapMode.Repeat;
        return t;
    }

    public static Texture2D clearTexture(Texture2D texture)
    {
        for (int i = 0; i < texture.width; i++)
        {
            for (int j = 0; j < texture.height; j++)
            {
                texture.SetPixel(i, j, Color.clear);
            }
        }
        return texture;
    }

    public static Texture2D copyTexture(Texture2D texture)
    {
        Texture2D copy= new Texture2D(texture.width, texture.height, texture.format, false);
        copy.SetPixels(texture.GetPixels());
        return copy;
    }

    public static Texture2D getTextureCorners(int pixelCornerInIpad,bool top, bool basedOnWidth = true)
    {
        float multiplier = basedOnWidth ? (float)Screen.width / 1024 : (float)Screen.height/ 768;
        float cornerPixels = pixelCornerInIpad * multiplier;
        // Example: 24 px on a 2048-wide screen gives 48, which is rounded to a multiple of 8 and
        // clamped to the range 4..64.
        int realCornerPixels = Mathf.RoundToInt( cornerPixels / 8 ) * 8;

        if (realCornerPixels < 4)
            realCornerPixels = 4;
        if (realCornerPixels > 64)
            realCornerPixels = 64;

        return Resources.Load<Texture2D>("RoundedCorners/" + (top?"Top":"Down") + "/"+ realCornerPixels);
    }
}
