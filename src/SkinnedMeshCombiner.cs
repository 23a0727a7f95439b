using UnityEngine;
using Settworks.Hexagons;
using System.Collections.Generic;

/// <summary>  
/// 	Combines SkinnedMeshRenderers if they share the same bones  
/// </summary>  
public partial class SkinnedMeshCombiner : MonoBehaviour
{
    private const string SKIN_MESH_NAME = "CombinedSkinMesh";
    public bool autoCombine;
    private bool alreadyCombined;
    private Mesh tempMesh;

    private void Awake()
    {
        if (autoCombine)
            Combine();
    }

    private void OnDestroy()
    {
        Destroy(tempMesh);
    }

    /// <summary>
    /// If autoCombine is true, it will be called automatically.
    /// If _deleteHairAndBear is true, the hair, eyebrow and beard objects of the combined renderers are destroyed.
    /// </summary>
    /// <param name="_deleteHairAndBear"></param>
    public void Combine(bool _deleteHairAndBear = false)
    {
        //Combine only once
        if (alreadyCombined)
            return;

        // This is set before any work is done, so a call that fails partway through is not
        // retried.
        alreadyCombined = true;

        List<SkinnedMeshRenderer> renderers = new List<SkinnedMeshRenderer>();  //Prepare a new list of skinned mesh renderers  

        //Add all subordinated skinned mesh renderers  
        renderers.AddRange(GetComponentsInChildren<SkinnedMeshRenderer>());

        int verticesCount = 0;  //Complete number of vertices after combining the meshes  
        int bonesCount = 0;     //Complete number of bones after combining the bone arrays, may be bloated with double bones  
        int meshCount = 0;      //Complete number of meshes (Required to expand submesh count)  

        for (int i = 0; i < renderers.Count; i++)
        {
            //If a cloth is found, skip it, cloths have to be deactivated and should be processed separately.  
            if (renderers[i].GetComponent<Cloth>() != null)
            {
                // Removing the renderer drops it from counting and merging, and the renderers
                // listed after it are still processed.
                renderers.RemoveAt(i);
                i--;
                continue;
            }

            if (renderers[i] == null || renderers[i].sharedMesh == null)
                continue;

            verticesCount += renderers[i].sharedMesh.vertexCount;
            // The bone arrays are summed, so bones that appear in only one of several meshes
            // always fit.
            bonesCount += renderers[i].bones.Length;
            if (renderers[i].sharedMesh != null)
                meshCount += renderers[i].sharedMesh.subMeshCount;
        }

        //Bones  
        bonesCount += 5;

        //These will receive all joined mesh data  
        Vector3[] vertices = new Vector3[verticesCount];
        Vector2[] uv = new Vector2[verticesCount];
        Vector2[] uv2 = new Vector2[verticesCount];
        Vector3[] normals = new Vector3[verticesCount];
        Vector4[] tangents = new Vector4[verticesCount];
        BoneWeight[] boneWeights = new BoneWeight[verticesCount];
        Transform[] bones = new Transform[bonesCount];
        string[] bonesNames = new string[bonesCount];

        //Setup new bindpose array
        List<Matrix4x4> bindPoses = new List<Matrix4x4>();
        bindPoses.Capacity = bonesCount;

        //Implement sub meshes
        List<List<int>> subMeshesTriangles = new List<List<int>>();

        //Combine  
        int vertexOffset = 0;           //Vertex end position for each mesh
        int boneWeightsOffset = 0;      //Bone weight end position for each mesh
        int boneOffset = 0;             //Bone end position for each bone  
        int indicesOffset = 0;          //Indices end position for each mesh        
        int materialsOffset = 0;        //Materials end position for each material

        Dictionary<Material, int> materialsMap = new Dictionary<Material, int>();

        Dictionary<string, int> bonesMap = new Dictionary<string, int>();
        int addedBones = 0;

        for (int j = 0; j < renderers.Count; j++)
        {
            SkinnedMeshRenderer smr = renderers[j];

            //mergedMesh contains the current mesh.  
            Mesh mergedMesh = smr.sharedMesh;

            //Skip, if there is no mesh
            if (mergedMesh == null)
                continue;

            BoneWeight[] meshBoneweight = mergedMesh.boneWeights;

            // Actual bones bound to this mesh.
            Transform[] meshBones = smr.bones;

            // This mesh's bones names.
            string[] meshBonesNames = new string[meshBones.Length];
            for (int i = 0; i < meshBones.Length; i++)
            {
                meshBonesNames[i] = meshBones[i].name;
            }

            //For each bone in the mesh
            for (int boneIndex = 0; boneIndex < meshBones.Length; boneIndex++)
            {

                //Now check if the bone name is already referenced
                bool isAlreadyMapped = false;

                // Bones are matched by name, so bones with the same name in different meshes merge
                // into one slot in the combined array.
                for (int boneCheck = 0, boneLength = bones.Length; boneCheck < boneLength; boneCheck++)
                {
                    if (bones[boneCheck] != null && string.Equals(bonesNames[boneCheck], meshBonesNames[boneIndex]))
                    {
                        isAlreadyMapped = true;
                        break;
                    }
                }

                if (isAlreadyMapped)
                    continue;

                //Add the boneindex to our temp index list
                bones[addedBones] = meshBones[boneIndex];
                bonesNames[addedBones] = meshBones[boneIndex].name;

                addedBones++;

                //Add the bindpose to the bindposes array
                bindPoses.Add(meshBones[boneIndex].worldToLocalMatrix * smr.localToWorldMatrix);

                //Increase the temp hashmap
                bonesMap.Add(meshBones[boneIndex].name, boneOffset);
                boneOffset++;
            }

            //Redirect the bone weights of this mesh to the combined bone array
            int rendererBonesCount = meshBones.Length;
            BoneWeight rendererWeight = new BoneWeight();

            int bone0b = 0;
            int bone1b = 0;

            int boneLen = meshBoneweight.Length;

            for (int bw = 0; bw < boneLen; bw++)
            {
                //Create a new bone weighting to redirect the skinned mesh bone indexer to the new array
                rendererWeight = meshBoneweight[bw];

                //Now find the mapped bones to the current mesh renderer
                bone0b = rendererWeight.boneIndex0;
                bone1b = rendererWeight.boneIndex1;

                // All four bone indices are remapped, and an index outside this
                // renderer's bone list is kept unchanged.
                if (rendererWeight.boneIndex2 < rendererBonesCount)
                    rendererWeight.boneIndex2 = bonesMap[meshBonesNames[rendererWeight.boneIndex2]];
                if (rendererWeight.boneIndex3 < rendererBonesCount)
                    rendererWeight.boneIndex3 = bonesMap[meshBonesNames[rendererWeight.boneIndex3]];

                if (bone0b < rendererBonesCount)
                {
                    rendererWeight.boneIndex0 = bonesMap[meshBonesNames[bone0b]];
                }

                if (bone1b < rendererBonesCount)
                {
                    rendererWeight.boneIndex1 = bonesMap[meshBonesNames[bone1b]];
                }

                //Add the transforms to the new bone array
                boneWeights[boneWeightsOffset] = rendererWeight;
                boneWeightsOffset++;
            }

            if (_deleteHairAndBear)
            {
                CleanNotUsedBones(smr, bones);
            }

            //Get the mesh triangle indices and reindex them
            int[] meshIndices = mergedMesh.triangles;

            for (int i = 0; i < meshIndices.Length; i++)
            {
                // The triangle indices move up by the number of vertices already merged. For
                // example, if the first mesh has 120 vertices, index 3 of the second mesh becomes
                // 123.
                meshIndices[i] += indicesOffset;
            }

            indicesOffset += mergedMesh.vertexCount;

            //Combine vertices and normals .. all together
            Vector3[] meshVertex = mergedMesh.vertices;
            Vector2[] meshUV = mergedMesh.uv;
            Vector2[] meshUV2 = mergedMesh.uv2;

            // When a mesh has no second UV set, its first UV set fills uv2 so every vertex gets a
            // value.
            if (meshUV2.Length == 0)
            {
                meshUV2 = meshUV;
            }

            Vector3[] meshNormals = mergedMesh.normals;
            Vector4[] meshTangents = mergedMesh.tangents;

            int meshVertexCount = meshVertex.Length;

            //Finally process vertices all together      
            for (int vertexIndex = 0; vertexIndex < meshVertexCount; vertexIndex++)
            {
                //Add the vertices to the combined array
                vertices[vertexOffset] = meshVertex[vertexIndex];

                uv[vertexOffset] = meshUV[vertexIndex];
                uv2[vertexOffset] = meshUV2[vertexIndex];
                normals[vertexOffset] = meshNormals[vertexIndex];
                tangents[vertexOffset] = meshTangents.Length > 0 ? meshTangents[vertexIndex] : Vector4.zero;

                vertexOffset++;
            }

            //Create materials indexer, to copy them into the large texture array
            Material[] smrMaterials = smr.sharedMaterials;
            int subOffset = indicesOffset - mergedMesh.vertexCount;
            for (int sub = 0; sub < mergedMesh.subMeshCount; sub++)
            {
                Material subMaterial = smrMaterials[Mathf.Min(sub, smrMaterials.Length - 1)];
                if (!materialsMap.ContainsKey(subMaterial))
                {
                    materialsMap.Add(subMaterial, materialsOffset);
                    materialsOffset++;

                    subMeshesTriangles.Add(new List<int>());
                }

                int materialsIndex = materialsMap[subMaterial];

                //Prepare the array by material to index
                int[] subIndices = mergedMesh.GetTriangles(sub);
                for (int i = 0; i < subIndices.Length; i++)
                    subIndices[i] += subOffset;
                subMeshesTriangles[materialsIndex].AddRange(subIndices);
            }

            //Remove the renderer
            if (smr.gameObject != gameObject)
                DestroyImmediate(smr.gameObject);
        }

        // A skinned renderer on this object is reused as the target. Otherwise a child object is
        // created at the local origin to hold it.
        SkinnedMeshRenderer newRenderer = GetComponent<SkinnedMeshRenderer>();

        if (newRenderer == null)
        {
            GameObject merge = new GameObject(SKIN_MESH_NAME);
            merge.transform.parent = transform;
            merge.transform.localPosition = Vector3.zero;
            merge.transform.localRotation = Quaternion.identity;

            newRenderer = merge.AddComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
        }

        if (tempMesh == null)
            tempMesh = new Mesh();

        tempMesh.name = "Combined Mesh <" + typeof(SkinnedMeshCombiner) + ">";

        //Apply the materials
        newRenderer.sharedMaterials = new Material[materialsMap.Count];

        //Reindex the submeshes
        Material[] materialsArray = new Material[materialsMap.Count];

        foreach (var keyPair in materialsMap)
        {
            // The dictionary order is not used, and each material goes to the index of its
            // submesh.
            materialsArray[keyPair.Value] = keyPair.Key;
        }

        newRenderer.sharedMaterials = materialsArray;

        //Setup the mesh
        tempMesh.vertices = vertices;

        // The submesh count must be set before SetTriangles is called with those indices.
        tempMesh.subMeshCount = subMeshesTriangles.Count;

        for (int i = 0; i < subMeshesTriangles.Count; i++)
        {
            tempMesh.SetTriangles(subMeshesTriangles[i].ToArray(), i);
        }

        tempMesh.uv = uv;

        tempMesh.uv2 = uv2;

        tempMesh.normals = normals;

        tempMesh.tangents = tangents;

        tempMesh.boneWeights = boneWeights;

        newRenderer.bones = bones;

        tempMesh.bindposes = bindPoses.ToArray();

        tempMesh.RecalculateBounds();

        // Passing true frees the CPU copy of the mesh, so this mesh cannot be read or changed from
        // script afterwards.
        tempMesh.UploadMeshData(true);

        //Finalise
        newRenderer.sharedMesh = tempMesh;
        newRenderer.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.BlendProbes;
        // Bounds are always recalculated while skinning, so the combined mesh is not culled
        // wrongly when bones move.
        newRenderer.updateWhenOffscreen = true;
        newRenderer.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Simple;
    }

    private void CleanNotUsedBones(SkinnedMeshRenderer _renderer, Transform[] _usedBones)
    {
        if (_renderer.name.Contains("Hair") || _renderer.name.Contains("Eyebro") || _renderer.name.Contains("Beard"))
        {
            // The renderer's parent and, unless the combined mesh is skinned to it, its root bone
            // are destroyed at the end of the frame, after the merge has read from them.
            Destroy(_renderer.transform.parent.gameObject);
            if (System.Array.IndexOf(_usedBones, _renderer.rootBone) < 0)
                Destroy(_renderer.rootBone.gameObject);
        }
    }
}
