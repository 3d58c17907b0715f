/*
 * Merges every child SkinnedMeshRenderer of this object into one skinned mesh with a single
 * material whose textures are packed into atlases, then removes the component. ProcessCombine and
 * ProcessNpcCombine run the same steps and differ only in shader name and texture property list.
 * They pause the Animator, gather bone weights, bones, textures and CombineInstances per renderer,
 * destroy the source objects, build bind poses, combine the meshes, pack one atlas per property,
 * remap UVs into the packed rects and set up the new renderer. All lists are kept in renderer
 * order, because atlas rects, UV ranges and bone offsets are matched by that index.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeshCombine : MonoBehaviour {

    /// <summary>
    /// Holds data for one texture property: its name, one texture per source renderer (null where
    /// missing), the packed atlas, and the rect of each texture inside it, all in renderer order.
    /// </summary>
    public class AtlasInfo
    {
        public string strShaderTextureProperty;
        public List<Texture2D> textures = new List<Texture2D>();
        public Texture2D textureAtlas;
        public Rect[] packingAtlas;
    }
    

    private Animator m_animator;

    // blam ex
    private readonly string m_strShaderName = "Blame/Cube";
    /// <summary>
    /// Order matters: UVs are remapped only from the rects of the first entry that has textures, so
    /// its textures set the layout for the whole mesh.
    /// </summary>
    private readonly string[] m_strShaderProperty = new string[] { "_MainTex", "_Normal", "_Specular" };

    // blam npc
    private readonly string m_strShaderName2 = "Britevik/matcap";
    private readonly string[] m_strShaderProperty2 = new string[] { "_Diffuse_map", "_alpha_map" };
    
    

    public void ProcessCombine()
    {
        // The Animator is switched off while bones and meshes are rebuilt. It is kept only if it
        // was enabled, so one that was already off is not turned on at the end.
        m_animator = gameObject.GetComponent<Animator>();
        if (m_animator != null && m_animator.enabled)
            m_animator.enabled = false;
        else
            m_animator = null;

        SkinnedMeshRenderer[] renderer_ = GetComponentsInChildren<SkinnedMeshRenderer>();

        // No skinned children: nothing to merge, so the component restores the animator and
        // removes itself.
        if (renderer_.Length == 0)
        {
            if (m_animator != null)
                m_animator.enabled = true;
            Destroy(this);
            return;
        }

        // There is one AtlasInfo per property name, so every renderer adds exactly one entry to
        // each texture list.
        List<AtlasInfo> atlasInfos = new List<AtlasInfo>();
        for (int i = 0; i < m_strShaderProperty.Length; i++)
        {
            AtlasInfo it = new AtlasInfo();
            it.strShaderTextureProperty = m_strShaderProperty[i];
            atlasInfos.Add(it);
        }

        int nBoneWeightOffset = 0;
        int nSubMeshCount = GetSubMeshCount(renderer_);
        // The array is sized by the total submesh count but filled by renderer index with vertex
        // counts. GetAtlasUV walks it to find which renderer each combined vertex came from.
        int[] nMeshIndexes = new int[nSubMeshCount];
        List<Transform> listBone = new List<Transform>();
        List<BoneWeight> listBoneWeight = new List<BoneWeight>();

        // 임시저장용
        List<CombineInstance> listCombine = new List<CombineInstance>();

        for (int i = 0; i < renderer_.Length; i++)
        {
            BoneWeight[] boneWeights = renderer_[i].sharedMesh.boneWeights;
            for (int j = 0; j < boneWeights.Length; j++)
            {
                // Bone indices are shifted by the bone count of all earlier renderers, before this
                // renderer's own count is added, so they match where its bones land in listBone.
                // Example: with 20 bones in the first renderer, the second renderer's index 3
                // becomes 23.
                BoneWeight newBoneWeight = GetBoneWeight(boneWeights[j], nBoneWeightOffset);
                listBoneWeight.Add(newBoneWeight);
            }
            nBoneWeightOffset += renderer_[i].bones.Length;

            // Bones
            foreach (Transform tr in renderer_[i].bones)
                listBone.Add(tr);

            // Textures
            for (int k = 0; k < atlasInfos.Count; k++)
            {
                string strProperty = atlasInfos[k].strShaderTextureProperty;

                // Reading .material instantiates a per-renderer material copy. A missing texture
                // is kept as null, so the list lines up with the renderer list and packing rects.
                Texture2D texture2D = renderer_[i].material.GetTexture(strProperty) as Texture2D;
                atlasInfos[k].textures.Add(texture2D);
            }

            // Meshes
            CombineInstance combineInstance = new CombineInstance();
            combineInstance.mesh = renderer_[i].sharedMesh;
            // Records this renderer's vertex count, which GetAtlasUV uses as the length of this
            // renderer's UV range in the combined mesh.
            nMeshIndexes[i] = combineInstance.mesh.vertexCount;

            // Vertices are baked with the part's world position, its world rotation tilted by -90
            // degrees about X, and its local scale.
            combineInstance.transform = Matrix4x4.TRS(
                renderer_[i].transform.position,
                Quaternion.Euler(renderer_[i].transform.rotation.eulerAngles + new Vector3(-90f, 0, 0)),
                renderer_[i].transform.localScale);

            listCombine.Add(combineInstance);
            
            // 정리
            renderer_[i].gameObject.transform.parent = null;
            // The part is detached first so it is no longer a child of this object. Destroy takes
            // effect only at the end of the frame, which is why renderer_[0].material can still be
            // read further down.
            Object.Destroy(renderer_[i].gameObject);
        }

        // 본 저장
        List<Matrix4x4> listBindPose = new List<Matrix4x4>();
        for (int i = 0; i < listBone.Count; i++)
        {
            // Each bind pose is the bone's current world-to-local matrix, in listBone order, so
            // bone weight indices and bind poses line up.
            Matrix4x4 bindPose = listBone[i].worldToLocalMatrix;
            listBindPose.Add(bindPose);
        }

        // Combine !!!!
        SkinnedMeshRenderer skinnedMeshRenderer = gameObject.AddComponent<SkinnedMeshRenderer>();
        skinnedMeshRenderer.sharedMesh = new Mesh();
        // Merging submeshes gives one submesh for the single material. With useMatrices set to
        // true, each CombineInstance transform is applied to its vertices.
        skinnedMeshRenderer.sharedMesh.CombineMeshes(listCombine.ToArray(), true, true);


        for (int i = 0; i < atlasInfos.Count; i++)
        {
            // A property with no texture on any renderer gets no atlas and keeps whatever was
            // copied from the first renderer's material.
            if (atlasInfos[i].textures.TrueForAll(t => t == null))
                continue;

            // Atlas uses the first present texture's format; PackTextures may shrink rects to fit
            // the 1024 limit with zero padding.
            atlasInfos[i].textureAtlas = new Texture2D(1024, 1024, atlasInfos[i].textures.Find(t => t != null).format, false);
            // PackTextures returns one rect per input texture, in input order, in 0..1 atlas
            // coordinates.
            atlasInfos[i].packingAtlas = atlasInfos[i].textureAtlas.PackTextures(GetPackingTextures(atlasInfos[i].textures), 0, 1024);
        }

        // UV
        Vector2[] originalUVs = skinnedMeshRenderer.sharedMesh.uv;
        // Every texture slot shares the rects from the first slot with textures, so all slots must
        // hold the same textures in the same order.
        AtlasInfo uvSource = atlasInfos.Find(a => a.packingAtlas != null);
        // If no property produced an atlas, the original UVs are kept unchanged.
        Vector2[] atlasUVs = uvSource != null ? GetAtlasUV(originalUVs, uvSource.packingAtlas, nMeshIndexes) : originalUVs;

        // Material
        Material mat = new Material(Shader.Find(m_strShaderName));
        // Starts from the first renderer's material settings. The atlas textures then replace the
        // per-property textures.
        mat.CopyPropertiesFromMaterial(renderer_[0].material);
        for (int i = 0; i < atlasInfos.Count; i++)
        {
            if (atlasInfos[i].textureAtlas == null)
                continue;
            string strProperty = atlasInfos[i].strShaderTextureProperty;
            if (strProperty == "_Normal")    // Unity Normal Map 포맷이랑 그레이스케일 포맷이랑 달라서 추가
            {
                // Rewrites every atlas pixel through GetPixels, then Apply uploads the changed
                // pixels to the texture.
                Color[] atlaspixels = GetPixels(atlasInfos[i].textureAtlas);
                atlasInfos[i].textureAtlas.SetPixels(atlaspixels);
                atlasInfos[i].textureAtlas.Apply(true);
            }
            mat.SetTexture(strProperty, atlasInfos[i].textureAtlas);
        }

        // Rendering
        skinnedMeshRenderer.sharedMaterial = mat;

        skinnedMeshRenderer.bones = listBone.ToArray();
        // UVs, weights and bind poses are assigned after combining and after the bones, all in the
        // same per-renderer order.
        skinnedMeshRenderer.sharedMesh.uv = atlasUVs;
        skinnedMeshRenderer.sharedMesh.boneWeights = listBoneWeight.ToArray();
        skinnedMeshRenderer.sharedMesh.bindposes = listBindPose.ToArray();
        // Bounds are recalculated because the vertices now sit where the baked transforms placed
        // them.
        skinnedMeshRenderer.sharedMesh.RecalculateBounds();
        skinnedMeshRenderer.sharedMesh.Optimize();//병합후 최적화

        if (m_animator != null)
            m_animator.enabled = true;

        // The component removes itself after a run, so each added MeshCombine merges at most once.
        Destroy(this);
    }

    /// <summary>
    /// Runs the same pipeline as ProcessCombine but uses the NPC shader and its two texture
    /// properties. The ordering rules noted there apply here too.
    /// </summary>
    public void ProcessNpcCombine()
    {
        m_animator = gameObject.GetComponent<Animator>();
        if (m_animator != null && m_animator.enabled)
            m_animator.enabled = false;
        else
            m_animator = null;

        SkinnedMeshRenderer[] renderer_ = GetComponentsInChildren<SkinnedMeshRenderer>();

        if (renderer_.Length == 0)
        {
            if (m_animator != null)
                m_animator.enabled = true;
            Destroy(this);
            return;
        }

        List<AtlasInfo> atlasInfos = new List<AtlasInfo>();
        for (int i = 0; i < m_strShaderProperty2.Length; i++)
        {
            AtlasInfo it = new AtlasInfo();
            it.strShaderTextureProperty = m_strShaderProperty2[i];
            atlasInfos.Add(it);
        }

        int nBoneWeightOffset = 0;
        int nSubMeshCount = GetSubMeshCount(renderer_);
        int[] nMeshIndexes = new int[nSubMeshCount];
        List<Transform> listBone = new List<Transform>();
        List<BoneWeight> listBoneWeight = new List<BoneWeight>();

        // 임시저장용
        List<CombineInstance> listCombine = new List<CombineInstance>();

        for (int i = 0; i < renderer_.Length; i++)
        {
            BoneWeight[] boneWeights = renderer_[i].sharedMesh.boneWeights;
            for (int j = 0; j < boneWeights.Length; j++)
            {
                BoneWeight newBoneWeight = GetBoneWeight(boneWeights[j], nBoneWeightOffset);
                listBoneWeight.Add(newBoneWeight);
            }
            nBoneWeightOffset += renderer_[i].bones.Length;

            // Bones
            foreach (Transform tr in renderer_[i].bones)
                listBone.Add(tr);

            // Textures
            for (int k = 0; k < atlasInfos.Count; k++)
            {
                string strProperty = atlasInfos[k].strShaderTextureProperty;

                Texture2D texture2D = renderer_[i].material.GetTexture(strProperty) as Texture2D;
                atlasInfos[k].textures.Add(texture2D);
            }

            // Meshes
            CombineInstance combineInstance = new CombineInstance();
            combineInstance.mesh = renderer_[i].sharedMesh;
            nMeshIndexes[i] = combineInstance.mesh.vertexCount;

            combineInstance.transform = Matrix4x4.TRS(
                renderer_[i].transform.position,
                Quaternion.Euler(renderer_[i].transform.rotation.eulerAngles + new Vector3(-90f, 0, 0)),
                renderer_[i].transform.localScale);

            listCombine.Add(combineInstance);

            // 정리
            renderer_[i].gameObject.transform.parent = null;
            Object.Destroy(renderer_[i].gameObject);
        }

        // 본 저장
        List<Matrix4x4> listBindPose = new List<Matrix4x4>();
        for (int i = 0; i < listBone.Count; i++)
        {
            Matrix4x4 bindPose = listBone[i].worldToLocalMatrix;
            listBindPose.Add(bindPose);
        }

        // Combine !!!!
        SkinnedMeshRenderer skinnedMeshRenderer = gameObject.AddComponent<SkinnedMeshRenderer>();
        skinnedMeshRenderer.sharedMesh = new Mesh();
        skinnedMeshRenderer.sharedMesh.CombineMeshes(listCombine.ToArray(), true, true);


        for (int i = 0; i < atlasInfos.Count; i++)
        {
            if (atlasInfos[i].textures.TrueForAll(t => t == null))
                continue;

            atlasInfos[i].textureAtlas = new Texture2D(1024, 1024, atlasInfos[i].textures.Find(t => t != null).format, false);
            atlasInfos[i].packingAtlas = atlasInfos[i].textureAtlas.PackTextures(GetPackingTextures(atlasInfos[i].textures), 0, 1024);
        }

        // UV
        Vector2[] originalUVs = skinnedMeshRenderer.sharedMesh.uv;
        // Rects from the first NPC slot with textures drive the UVs for every slot here as well.
        AtlasInfo uvSource = atlasInfos.Find(a => a.packingAtlas != null);
        Vector2[] atlasUVs = uvSource != null ? GetAtlasUV(originalUVs, uvSource.packingAtlas, nMeshIndexes) : originalUVs;

        // Material
        Material mat = new Material(Shader.Find(m_strShaderName2));
        mat.CopyPropertiesFromMaterial(renderer_[0].material);
        for (int i = 0; i < atlasInfos.Count; i++)
        {
            if (atlasInfos[i].textureAtlas == null)
                continue;
            string strProperty = atlasInfos[i].strShaderTextureProperty;
            if (strProperty == "_Normal")    // Unity Normal Map 포맷이랑 그레이스케일 포맷이랑 달라서 추가
            {
                Color[] atlaspixels = GetPixels(atlasInfos[i].textureAtlas);
                atlasInfos[i].textureAtlas.SetPixels(atlaspixels);
                atlasInfos[i].textureAtlas.Apply(true);
            }
            mat.SetTexture(strProperty, atlasInfos[i].textureAtlas);
        }

        // Rendering
        skinnedMeshRenderer.sharedMaterial = mat;

        skinnedMeshRenderer.bones = listBone.ToArray();
        skinnedMeshRenderer.sharedMesh.uv = atlasUVs;
        skinnedMeshRenderer.sharedMesh.boneWeights = listBoneWeight.ToArray();
        skinnedMeshRenderer.sharedMesh.bindposes = listBindPose.ToArray();
        skinnedMeshRenderer.sharedMesh.RecalculateBounds();
        skinnedMeshRenderer.sharedMesh.Optimize();//병합후 최적화

        if (m_animator != null)
            m_animator.enabled = true;

        Destroy(this);
    }

    /// <summary>
    /// Fills the gaps left by parts without a texture in a slot with a white 1x1 texture so each
    /// part keeps its own rect.
    /// </summary>
    private Texture2D[] GetPackingTextures(List<Texture2D> textures)
    {
        Texture2D[] result = textures.ToArray();
        for (int i = 0; i < result.Length; i++)
        {
            if (result[i] == null)
            {
                // Each gap gets its own new 1x1 texture, so the count and order match the renderer
                // list and rect i still belongs to renderer i.
                result[i] = new Texture2D(1, 1);
                result[i].SetPixel(0, 0, Color.white);
                result[i].Apply();
            }
        }
        return result;
    }

    /// <summary>
    /// Sums subMeshCount over all renderers. The result is used only to size nMeshIndexes.
    /// </summary>
    private int GetSubMeshCount(SkinnedMeshRenderer[] smRenderers)
    {
        int nCount = 0;
        for (int i = 0; i < smRenderers.Length; i++)
            nCount += smRenderers[i].sharedMesh.subMeshCount;
        return nCount;
    }

    /// <summary>
    /// Maps each combined vertex's UV into the rect of the renderer it came from by lerping between
    /// the rect's min and max. nMeshIndexes holds vertex counts, and nIndexOffset is the first
    /// vertex of the current renderer. Example: with counts 4 and 6, vertices 0..3 use rect 0. At i
    /// = 3 the test 3 &gt;= 4 - 1 + 0 passes, so vertices 4..9 use rect 1.
    /// </summary>
    private Vector2[] GetAtlasUV(Vector2[] originalUVs, Rect[] packingAtlas, int[] nMeshIndexes)
    {
        int nMeshIndex = 0;
        int nIndexOffset = 0;
        Vector2[] atlasUVs = new Vector2[originalUVs.Length];
        for (int i = 0; i < atlasUVs.Length; i++)
        {
            atlasUVs[i].x = Mathf.Lerp(packingAtlas[nMeshIndex].xMin, packingAtlas[nMeshIndex].xMax, originalUVs[i].x);
            atlasUVs[i].y = Mathf.Lerp(packingAtlas[nMeshIndex].yMin, packingAtlas[nMeshIndex].yMax, originalUVs[i].y);
            // The switch happens after a renderer's last vertex has been mapped, so the next
            // vertex starts in the next rect.
            if (i >= nMeshIndexes[nMeshIndex] - 1 + nIndexOffset)
            {
                nIndexOffset += nMeshIndexes[nMeshIndex];
                nMeshIndex++;
            }
        }
        return atlasUVs;
    }

    /// <summary>
    /// Replaces each pixel with a grey value taken from green and moves red into alpha. Example:
    /// (0.2, 0.7, 0.1, 1) becomes (0.7, 0.7, 0.7, 0.2).
    /// </summary>
    private Color[] GetPixels(Texture2D textureAtlas)
    {
        Color[] colors = textureAtlas.GetPixels(0, 0, textureAtlas.width, textureAtlas.height);
        for (int i = colors.Length - 1; i >= 0; i--)
        {
            float fRGB = colors[i].g;
            colors[i] = new Color(fRGB, fRGB, fRGB, colors[i].r);
        }
        return colors;
    }

    /// <summary>
    /// BoneWeight is a struct, so the change is made to a copy that is returned, and the source
    /// array is left untouched.
    /// </summary>
    private BoneWeight GetBoneWeight(BoneWeight boneWeight, int nBoneOffset)
    {
        BoneWeight newBone = boneWeight;

        newBone.boneIndex0 += nBoneOffset;
        newBone.boneIndex1 += nBoneOffset;
        newBone.boneIndex2 += nBoneOffset;
        newBone.boneIndex3 += nBoneOffset;

        return newBone;
    }
}
