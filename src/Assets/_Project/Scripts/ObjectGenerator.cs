/*
 * Replaces tagged placeholder objects with randomly chosen prefabs. Generate deletes any earlier
 * root named GeneratedPrimaryPrefabs or GeneratedSecondaryPrefabs and creates a fresh empty one.
 * GeneratePrefabs then scans every GameObject in the scene. For each entry in tagPrefabs and each
 * object with a matching tag, it instantiates a random prefab from that entry at the placeholder's
 * position and rotation, hides the placeholder's MeshRenderer and parents the copy under the root.
 * Entries whose isPrimaryObject differs from the requested pass are skipped, and Awake destroys
 * the generator's own GameObject when play starts.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class ObjectGenerator : MonoBehaviour
{

    [SerializeField]
    public TagPrefab[] TagPrefabs;

    [System.Serializable]
    public class TagPrefab
    {
        public string tag;
        public int tagIndex;
        public bool isPrimaryObject;
        public List<GameObject> prefabs = new List<GameObject>();
    }

    public List<TagPrefab> tagPrefabs = new List<TagPrefab>();

    public GameObject[] allGameObjectsInScene;
    public GameObject generatedPrefabs;

    void Awake()
    {
        Destroy(gameObject);
    }

    public void Generate(bool isPrimary)
    {
        if (isPrimary)
        {
            // Removing the previous root first keeps repeated runs from stacking duplicate copies.
            if (GameObject.Find("GeneratedPrimaryPrefabs") != null)
            {
                DestroyImmediate(GameObject.Find("GeneratedPrimaryPrefabs"));
            }

			GameObject generatedPrefab = new GameObject ();
            generatedPrefab.transform.name = "GeneratedPrimaryPrefabs";
            GeneratePrefabs(generatedPrefab, isPrimary);
        }
        else
        {
            if (GameObject.Find("GeneratedSecondaryPrefabs") != null)
            {
                DestroyImmediate(GameObject.Find("GeneratedSecondaryPrefabs"));
            }

            GameObject generatedPrefab = new GameObject();
            generatedPrefab.transform.name = "GeneratedSecondaryPrefabs";
            GeneratePrefabs(generatedPrefab, isPrimary);
        }
    }


    public void GeneratePrefabs(GameObject generatedPrefab, bool isPrimary)
    {
        // The snapshot is taken before any instantiation, so copies made in this pass are never
        // scanned again.
        GameObject[] allSceneObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];

        foreach (TagPrefab tagPrefab in tagPrefabs)
        {
            if(tagPrefab.isPrimaryObject != isPrimary)
                continue;

            for (int i = 0; i < allSceneObjects.Length; i++)
            {
                GameObject tagedObj = allSceneObjects[i].gameObject;

                if (tagedObj.tag == tagPrefab.tag)
                {

                    // Integer Random.Range excludes its upper bound, so with three prefabs it
                    // picks index 0, 1 or 2.
                    GameObject obj = Instantiate(tagPrefab.prefabs[Random.Range(0, tagPrefab.prefabs.Count)]);
                    obj.transform.position = tagedObj.transform.position;
                    obj.transform.rotation = tagedObj.transform.rotation;

                    tagedObj.GetComponent<MeshRenderer>().enabled = false;

                    obj.transform.parent = generatedPrefab.transform;
                }
            }
        }
    }
}
