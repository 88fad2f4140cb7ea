/*
 * Fades a highlight over an object and its children. While the component is enabled, each found
 * mesh gets an extra submesh holding all of its triangles, and each renderer gets the highlight
 * material copy as its last material. Begin enables the component and raises the target alpha, and
 * End lowers it. Update eases the color and disables the component once it has faded out, which
 * makes OnDisable remove the added submesh and material.
 */
using UnityEngine;
using System.Collections.Generic;

public class Highlight: MonoBehaviour {
    public Material HighlightMaterial;
    private Material HighlightMaterialInstance;

    Color targetColor;
    Color colorVelocity;
    List<Mesh> meshes;
    List<Renderer> renderers;

    /// <summary>
    /// Unity runs Awake before the first OnEnable, so the copy exists when OnEnable attaches it; it
    /// starts transparent, and the target keeps alpha 0 because SetHighlightColor preserves the
    /// current target alpha.
    /// </summary>
    void Awake () {
        HighlightMaterialInstance = new Material(HighlightMaterial);
        Color col = HighlightMaterialInstance.GetColor("_HighlightColor");
        col.a = 0;
        HighlightMaterialInstance.SetColor("_HighlightColor", col);

        SetHighlightColor(HighlightMaterial.GetColor("_HighlightColor"));
    }

    void OnEnable() {
        meshes = new List<Mesh>();
        renderers = new List<Renderer>();

        Recursive(transform, AddToMeshesAndRenderers);

        foreach (Mesh mesh in meshes) {
            List<int> newTriangles = new List<int>();
            for (int submeshIndex = 0; submeshIndex < mesh.subMeshCount; submeshIndex++) {
                int[] triangles = mesh.GetTriangles(submeshIndex);
                newTriangles.AddRange(triangles);
            }

            // Edits the shared mesh, so every renderer using that mesh sees the extra submesh
            // while this component is enabled.
            mesh.subMeshCount = mesh.subMeshCount + 1;
            mesh.SetTriangles(newTriangles.ToArray(), mesh.subMeshCount - 1);
            mesh.RecalculateBounds();
        }

        foreach (Renderer ren in renderers) {
            Material[] materials = ren.sharedMaterials;
            System.Array.Resize(ref materials, materials.Length + 1);
            materials[materials.Length - 1] = HighlightMaterialInstance;
            ren.sharedMaterials = materials;
        }
    }

    void Update () {
        Color col = HighlightMaterialInstance.GetColor("_HighlightColor");
        col.r = Mathf.SmoothDamp(col.r, targetColor.r, ref colorVelocity.r, .1f);
        col.g = Mathf.SmoothDamp(col.g, targetColor.g, ref colorVelocity.g, .1f);
        col.b = Mathf.SmoothDamp(col.b, targetColor.b, ref colorVelocity.b, .1f);
        col.a = Mathf.SmoothDamp(col.a, targetColor.a, ref colorVelocity.a, .1f);
        HighlightMaterialInstance.SetColor("_HighlightColor", col);

        // Self-disabling triggers OnDisable, which removes the last submesh and the last material,
        // relying on them being the ones OnEnable appended.
        if (targetColor.a == 0 && col.a < .05f) this.enabled = false;
    }

    void OnDisable() {
        foreach (Mesh mesh in meshes) {
            mesh.subMeshCount = mesh.subMeshCount - 1;
            mesh.RecalculateBounds();
        }

        foreach (Renderer ren in renderers) {
            Material[] materials = ren.sharedMaterials;
            System.Array.Resize(ref materials, materials.Length - 1);
            ren.sharedMaterials = materials;
        }
    }

    public void Begin () {
        this.enabled = true;
        targetColor.a = HighlightMaterial.GetColor("_HighlightColor").a;
    }

    public void End () {
        targetColor.a = 0;
    }

    public void SetHighlightColor (Color newColor) {
        Color col = newColor;
        // Keeps the current target alpha, so changing the color never shows or hides the highlight
        // by itself.
        col.a = targetColor.a;
        targetColor = col;
    }

    public void ResetHighlighColor () {
        SetHighlightColor(HighlightMaterial.GetColor("_HighlightColor"));
    }

    void Recursive (Transform t, TransformFunc tf) {
        tf(t);
        for (int i = 0; i < t.childCount; i++) {
            Recursive(t.GetChild(i), tf);
        }
    }

    delegate void TransformFunc (Transform t);

    /// <summary>
    /// A node with both a SkinnedMeshRenderer and a MeshFilter plus MeshRenderer is added twice,
    /// once for each.
    /// </summary>
    void AddToMeshesAndRenderers (Transform t) {
        SkinnedMeshRenderer skinned = t.gameObject.GetComponent<SkinnedMeshRenderer>();
        if (skinned != null) {
            meshes.Add(skinned.sharedMesh);
            renderers.Add(skinned);
        }
        MeshFilter normal = t.gameObject.GetComponent<MeshFilter>();
        MeshRenderer normalrenderer = t.gameObject.GetComponent<MeshRenderer>();
        if (normal != null && normalrenderer != null) {
            meshes.Add(normal.sharedMesh);
            renderers.Add(normalrenderer);
        }
    }
}
