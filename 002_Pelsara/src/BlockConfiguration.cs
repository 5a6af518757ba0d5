/*
 * Sorts child mesh renderers into new child objects, one per shared material, then merges each
 * group into a single combined mesh. Before merging, each source mesh's second UV channel is moved
 * into its renderer's lightmap atlas space, so the baked lightmap coordinates survive the merge. A
 * separate method gathers each lightmapped renderer's lightmap scale/offset and an index into a
 * list of distinct lightmap textures.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlockConfiguration : MonoBehaviour
{
    [System.Serializable]
    struct LightmapInfo
    {
        public Renderer renderer;
        public int lightmapIndex;
        public Vector4 lightmapOffsetScale;
    }

    public void GetLightmapInfo()
    {
        List<LightmapInfo> objLightmapInfo = new List<LightmapInfo>();
        List<Texture2D> lightmaps = new List<Texture2D>();

        MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer renderer in renderers)
        {
            // Unity uses a lightmapIndex of -1 for renderers with no baked lightmap, so those are
            // skipped.
            if (renderer.lightmapIndex != -1)
            {
                LightmapInfo info = new LightmapInfo();
                info.renderer = renderer;
                info.lightmapOffsetScale = renderer.lightmapScaleOffset;

                Texture2D lightmap = LightmapSettings.lightmaps[renderer.lightmapIndex].lightmapColor;
                // Scene lightmap indices are renumbered into the local list by texture. For
                // example, renderers using scene lightmaps 3, 5 and 3 get local indices 0, 1 and
                // 0.
                info.lightmapIndex = lightmaps.IndexOf(lightmap);

                if (info.lightmapIndex == -1)
                {
                    info.lightmapIndex = lightmaps.Count;
                    lightmaps.Add(lightmap);
                }

                objLightmapInfo.Add(info);
            }
        }
    }

    public void BakeToPrefab()
    {

    }

    public void GroupByMaterial()
    {
        MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
        List<Material> materials = new List<Material>();
        List<Transform> objects = new List<Transform>();
        // The first pass only reparents renderers into groups, and the second pass builds the
        // meshes, so each group holds all of its members before it is combined.
        for (int i = 0; i < meshRenderers.Length; i++)
        {
            if (!materials.Contains(meshRenderers[i].sharedMaterial))
            {
                GameObject g = new GameObject();
                g.name = meshRenderers[i].sharedMaterial.name + "_Mesh";
                g.transform.parent = this.transform;
                // A material named "Rock_Material" first gives "Rock_Material_Mesh" and then
                // "Rock_Mesh".
                if (g.name.Contains("_Material"))
                {
                    g.name = g.name.Replace("_Material", string.Empty);
                }
                // objects and materials are parallel lists: the group for materials[n] is
                // objects[n]. The lookup in the else branch depends on this.
                objects.Add(g.transform);

                meshRenderers[i].transform.parent = g.transform;
                materials.Add(meshRenderers[i].sharedMaterial);
            }
            else
            {
                int materialIndex = materials.IndexOf(meshRenderers[i].sharedMaterial);
                meshRenderers[i].transform.parent = objects[materialIndex];
            }
        }

        for (int i = 0; i < objects.Count; i++)
        {
            MeshRenderer parentRenderer = objects[i].gameObject.AddComponent<MeshRenderer>();
            parentRenderer.sharedMaterial = materials[i];

            // This runs before the group gets its own MeshFilter, so the new parent is not in its
            // own combine list.
            MeshFilter[] meshFilters = objects[i].GetComponentsInChildren<MeshFilter>();
            CombineInstance[] combine = new CombineInstance[meshFilters.Length];
            for (int j = 0; j < meshFilters.Length; j++)
            {
                combine[j].mesh = Instantiate(meshFilters[j].sharedMesh);

                List<Vector2> objLightmapUVs = new List<Vector2>();
                MeshRenderer objRenderer = meshFilters[j].GetComponent<MeshRenderer>();

                for (int k = 0; k < meshFilters[j].sharedMesh.vertexCount; k++)
                {
                    objLightmapUVs.Add(meshFilters[j].sharedMesh.uv2[k]);
                    // Maps uv2 into the atlas as uv * (x, y) + (z, w). For example, uv (0.5, 0.5)
                    // with scale/offset (0.25, 0.25, 0.5, 0) becomes (0.625, 0.125).
                    objLightmapUVs[k] = Vector2.Scale(meshFilters[j].sharedMesh.uv2[k], new Vector2(objRenderer.lightmapScaleOffset.x, objRenderer.lightmapScaleOffset.y)) + new Vector2(objRenderer.lightmapScaleOffset.z, objRenderer.lightmapScaleOffset.w);
                }

                // This writes to a per-renderer copy of the mesh, so the source mesh asset keeps
                // its original uv2.
                combine[j].mesh.uv2 = objLightmapUVs.ToArray();
                combine[j].transform = meshFilters[j].transform.localToWorldMatrix;
                meshFilters[j].gameObject.SetActive(false);
            }

            MeshFilter parentFilter = objects[i].gameObject.AddComponent<MeshFilter>();
            parentFilter.sharedMesh = new Mesh();
            parentFilter.sharedMesh.name = objects[i].name;
            // Submeshes are merged and each transform matrix is applied. Lightmap data is passed
            // as false because uv2 already holds atlas coordinates.
            parentFilter.sharedMesh.CombineMeshes(combine, true, true, false);

            for (int j = 0; j < meshFilters.Length; j++)
            {
                // CombineMeshes has already copied the vertex data, so the temporary copies and
                // the source objects can be destroyed.
                DestroyImmediate(combine[j].mesh);
                DestroyImmediate(meshFilters[j].gameObject);
            }

            objects[i].gameObject.SetActive(true);
        }
    }
}
