/*
 * Combines the skinned meshes of a set of model instances into a few large skinned meshes. Bake
 * gathers enabled renderers, and SplitIntoBatches groups them by material and vertex budget.
 * BakeToBatch freezes each renderer's current pose into vertices, merges them in world space, and
 * rebuilds one bone list, weight set and bindpose set per batch. AttributesToBake chooses which
 * vertex attributes CloneMesh keeps, so it must be set before Bake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed partial class MeshBaker 
{
	/// <summary>
	/// This keeps each combined mesh under the 65535 vertices a 16-bit index buffer can address.
	/// </summary>
	private const int VertexLimitPerBatch = 65000;

	public Attributes AttributesToBake { get; set; }

    public GameObject[] Bake(IEnumerable meshes) 
	{
		List<SkinnedMeshRenderer> renderers = new List<SkinnedMeshRenderer>();
		foreach (GameObject mesh in meshes) 
		{
			Animation[] animations = mesh.GetComponentsInChildren<Animation>();
			foreach (Animation animation in animations) 
			{
				// If we don't set this to ALWAYS some of attack animations won't play (different other problems)
				// Since we are pooling meshes with Animation component - it will be disabled
				animation.cullingType = AnimationCullingType.AlwaysAnimate;
			}
			renderers.AddRange(mesh.GetComponentsInChildren<SkinnedMeshRenderer>());
		}

		// Disabled renderers are dropped, including sources from an earlier bake, since
		// BakeToBatch disables every source.
		renderers.RemoveAll(r => r.enabled == false);
		// Renderers come out grouped by material, and no batch goes over the vertex limit. Renderers
		// without a shared mesh are left out, so no batch is empty.
		SkinnedMeshRenderer[][] batches = SplitIntoBatches(renderers.ToArray());
		return Array.ConvertAll(batches, BakeToBatch);
	}


    private GameObject BakeToBatch(SkinnedMeshRenderer[] sourceRenderers) {

		// SharedMaterial got a problem with materials lighting on damage flash (emission)
		// there was leakages between models with different materials\bodies
		Material material = sourceRenderers[0].sharedMaterial ?? sourceRenderers[0].material;
		// The first renderer's material serves the whole batch, because SplitIntoBatches groups
		// renderers by material.
		GameObject holder = new GameObject(material.name);
		SkinnedMeshRenderer smr = holder.AddComponent<SkinnedMeshRenderer>();
		smr.material = material;
		smr.quality = SkinQuality.Bone1;
		smr.useLightProbes = false;
		smr.receiveShadows = false;
		smr.castShadows = false;
		// Fixed 1000-unit bounds around the origin replace per-frame bounds updates, so the batch
		// is culled only when that whole box is off screen.
		smr.localBounds = new Bounds(Vector3.zero, Vector3.one * 1000);
		smr.updateWhenOffscreen = false;

		Mesh combinedMesh = new Mesh();

		List<BoneWeight> combinedBoneWeights = new List<BoneWeight>();
		List<Transform> combinedBones = new List<Transform>();
		List<CombineInstance> combineInstances = new List<CombineInstance>();
		int boneOffset = 0;
		for (int i = 0; i < sourceRenderers.Length; i++) {
			SkinnedMeshRenderer source = sourceRenderers[i];

			// Resetting the local transform makes BakeMesh and the parent's matrix below describe
			// the same placement.
			source.transform.localPosition = Vector3.zero;
			source.transform.localRotation = Quaternion.identity;
			source.transform.localScale = Vector3.one;

			Mesh baseMesh = source.sharedMesh;

			// setup bones
			combinedBones.AddRange(source.bones);
			
			Mesh mesh = new Mesh();

			source.BakeMesh(mesh);
			foreach (BoneWeight origWeight in baseMesh.boneWeights) {
				BoneWeight boneWeight = origWeight;
				// Indices shift past earlier sources' bones: if the first source has 20 bones, the
				// second source's bone 3 becomes 23.
				boneWeight.boneIndex0 += boneOffset;
				boneWeight.boneIndex1 += boneOffset;
				boneWeight.boneIndex2 += boneOffset;
				boneWeight.boneIndex3 += boneOffset;

				combinedBoneWeights.Add(boneWeight);
			}
			boneOffset += source.bones.Length;

			Transform parent = source.transform.parent;

			// combine instances
			CombineInstance combineInstance = new CombineInstance();
			// The clone supplies triangles and the chosen attributes, while the baked vertices
			// carry the current pose. The parent matrix moves them into world space, and disabling
			// the source keeps it from drawing twice.
			combineInstance.mesh = CloneMesh(source.sharedMesh);
			combineInstance.mesh.vertices = mesh.vertices;
			combineInstance.transform = parent.localToWorldMatrix;
			source.enabled = false;
			combineInstances.Add(combineInstance);
		}
		smr.bones = combinedBones.ToArray();

		combinedMesh.CombineMeshes(combineInstances.ToArray(), true, true);

		List<Matrix4x4> combinedBindposes = new List<Matrix4x4>();
		for (int i = 0; i < combinedBones.Count; i++) {
			// The holder was just created at the origin with no parent, so the second factor is
			// identity. Each bindpose is therefore the bone's world-to-local matrix at bake time,
			// matching the world-space vertices.
			combinedBindposes.Add(combinedBones[i].worldToLocalMatrix * smr.transform.worldToLocalMatrix);
		}

		// Weights were appended in the same source order as the combine instances, so they line up
		// with the merged vertices.
		combinedMesh.boneWeights = combinedBoneWeights.ToArray();
		combinedMesh.bindposes = combinedBindposes.ToArray();
		smr.sharedMesh = combinedMesh;
		smr.sharedMesh.Optimize();
		return holder;
	}

	private SkinnedMeshRenderer[][] SplitIntoBatches(SkinnedMeshRenderer[] meshRenderers)
	{
		// #1 put meshRenderers with different materials into their own list
		List<List<object>> listOfListOfMeshRenderers = new List<List<object>>();
		foreach (SkinnedMeshRenderer meshRenderer in meshRenderers)
		{
			Material material = meshRenderer.sharedMaterial ?? meshRenderer.material;
			List<object> listOfMeshRenderers = listOfListOfMeshRenderers.Find(a => (((SkinnedMeshRenderer)a[0]).sharedMaterial ?? ((SkinnedMeshRenderer)a[0]).material) == material);
			if (listOfMeshRenderers == null) 
			{
				listOfMeshRenderers = new List<object>();
				listOfListOfMeshRenderers.Add(listOfMeshRenderers);
			}
			listOfMeshRenderers.Add(meshRenderer);
		}

		// #2 divide listOfMeshRenderers into ugly baker-friendly batches
		List<List<object>> listOfBatches = new List<List<object>>();
		foreach (List<object> listOfMeshRenderers in listOfListOfMeshRenderers) 
		{
			int accumulatedVertexCount = 0;
			List<object> batch = new List<object>();
			listOfBatches.Add(batch);
			foreach (SkinnedMeshRenderer meshRenderer in listOfMeshRenderers) 
			{
				SkinnedMeshRenderer sourceSmr = meshRenderer;

				if (sourceSmr.sharedMesh == null) 
				{
					continue;
				}

				accumulatedVertexCount += sourceSmr.sharedMesh.vertexCount;
				// A renderer that overflows the limit opens a new batch, and a lone renderer over
				// the limit still gets its own. Counts 40000, 30000, 20000 give [40000] and
				// [30000, 20000].
				if (accumulatedVertexCount > VertexLimitPerBatch && batch.Count > 0) {
					accumulatedVertexCount = sourceSmr.sharedMesh.vertexCount;
					batch = new List<object>();
					listOfBatches.Add(batch);
				}
				batch.Add(sourceSmr);
			}
		}				

		// Groups whose renderers all lacked a shared mesh leave empty batches, which are removed
		// here.
		listOfBatches.RemoveAll(b => b.Count == 0);

		// #3 convert general lists to SkinnedMeshRenderer[][] array
		SkinnedMeshRenderer[][] skinnedMeshRenderers = new SkinnedMeshRenderer[listOfBatches.Count][];
		for (int i = 0; i < skinnedMeshRenderers.Length; i++) 
		{
			List<object> batch = listOfBatches[i];
			SkinnedMeshRenderer[] innerArray = new SkinnedMeshRenderer [ batch.Count ];

			for (int j = batch.Count - 1; j >= 0; j--)
			{
				innerArray[j] = (SkinnedMeshRenderer) batch[j];
			} 
			skinnedMeshRenderers[i] = innerArray;
		}		

		return skinnedMeshRenderers;
	}

	private Mesh CloneMesh(Mesh source)
	{
		// Vertices are assigned before triangles because Unity checks triangle indices against the
		// current vertex count.
		return new Mesh {
			vertices = source.vertices,
			boneWeights = new BoneWeight[0],
			bindposes = new Matrix4x4[0],
			triangles = source.triangles,

			uv = (AttributesToBake & Attributes.UV) != 0 ? source.uv : null,
			uv1 = (AttributesToBake & Attributes.UV1) != 0 ? source.uv1 : null,
			uv2 = (AttributesToBake & Attributes.UV2) != 0 ? source.uv2 : null,
			colors32 = (AttributesToBake & Attributes.Color) != 0 ? source.colors32 : null,
			normals = (AttributesToBake & Attributes.Normal) != 0 ? source.normals : null,
			tangents = (AttributesToBake & Attributes.Tangent) != 0 ? source.tangents : null,
		};
	}

	private bool AssertSameBatch(IList<SkinnedMeshRenderer> renderers)
	{
		return AssertSameMaterial(renderers) && AssertVertexLimit(renderers);
	}

	private bool AssertVertexLimit(IEnumerable renderers)
	{
		int acc = 0;
		foreach (SkinnedMeshRenderer renderer in renderers) 
		{
			acc += renderer.sharedMesh.vertexCount;
		}
		return acc <= VertexLimitPerBatch;
	}

	/// <summary>
	/// Each member is a distinct bit, so several can be combined with | and tested with &amp;.
	/// </summary>
	public enum Attributes
	{
		Color = 0x02,
		Tangent = 0x04,
		Normal = 0x08,
		UV = 0x10,
		UV1 = 0x20,
		UV2 = 0x40,
	}
}
