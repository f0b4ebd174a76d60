/*
 * Instantiates each character and accessory prefab once under this object, inside container
 * prefabs. The instances are recorded in dictionaries keyed by id so other code can fetch them
 * ready-made through the Get methods. Each Load method must run before its matching Get method,
 * and only once, because Dictionary.Add throws ArgumentException on a duplicate key. Access goes
 * through the Instance singleton.
 */
using UnityEngine;
using System.Collections.Generic;

public class Preloader : MonoBehaviour {

    public GameObject characterContainerPrefab;
    public GameObject accessoryContainerPrefab;

    /// <summary>
    /// The four hand dictionaries share keys: LoadHands adds every hand entry to all four, storing
    /// null for a missing left or right prefab.
    /// </summary>
    private Dictionary<HandId, GameObject> handContainers = new Dictionary<HandId, GameObject>();
    private Dictionary<HandId, GameObject> handTransformer = new Dictionary<HandId, GameObject>();
    private Dictionary<HandId, GameObject> handObjectLefts = new Dictionary<HandId, GameObject>();
    private Dictionary<HandId, GameObject> handObjectRights = new Dictionary<HandId, GameObject>();

    /// <summary>
    /// The hat dictionaries contain only hats whose prefab was set.
    /// </summary>
    private Dictionary<HatId, GameObject> hatObjects = new Dictionary<HatId, GameObject>();
    private Dictionary<HatId, GameObject> hatContainers = new Dictionary<HatId, GameObject>();
    private Dictionary<HatId, GameObject> hatTransformers = new Dictionary<HatId, GameObject>();

    private Dictionary<CharacterId, GameObject> characters = new Dictionary<CharacterId, GameObject>();
    private Dictionary<CharacterId, GameObject> containers = new Dictionary<CharacterId, GameObject>();

    #region SINGLETON
    private static Preloader inst;
    /// <summary>
    /// Falls back to searching the scene when accessed before this component's Awake has run.
    /// </summary>
    public static Preloader Instance {
        get {
            if (inst == null) {
                inst = GameObject.FindObjectOfType<Preloader>();
            }
            return inst;
        }
    }

    void Awake() {
        inst = this;
    }
    #endregion
    public void LoadHands() {
        // Each entry is looked up again by id through GetHand, and that lookup result supplies the
        // prefabs.
        foreach (AccesoriesDatabase.HandAccesoryPrefabEntry entry in AccesoriesDatabase.Instance.handAccesoryEntries) {
            AccesoriesDatabase.HandAccesoryPrefabEntry prefab = AccesoriesDatabase.Instance.GetHand(entry.id);

            GameObject acc = GameObject.Instantiate(accessoryContainerPrefab, this.transform, false) as GameObject;
            // The container prefab must have a first child carrying a BoundingCalculator. That
            // child becomes the parent of the instantiated accessory.
            GameObject trans = acc.transform.GetChild(0).gameObject;
            trans.GetComponent<BoundingCalculator>().accType = AccesoryType.Hand;
            handContainers.Add(entry.id, acc);
            handTransformer.Add(entry.id, trans);
            if (prefab.PrefabLeftHand != null) {
                GameObject leftHand = GameObject.Instantiate(prefab.PrefabLeftHand, trans.transform) as GameObject;
                handObjectLefts.Add(entry.id, leftHand);
            } else {
                handObjectLefts.Add(entry.id, null);
            }

            if (prefab.PrefabRightHand != null) {
                GameObject rightHand = GameObject.Instantiate(prefab.PrefabRightHand, trans.transform) as GameObject;
                handObjectRights.Add(entry.id, rightHand);
            } else {
                handObjectRights.Add(entry.id, null);
            }
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException for an id that LoadHands did not add. left or right may come
    /// back null.
    /// </summary>
    public void GetHand(HandId id, out GameObject container, out GameObject transformer, out GameObject left, out GameObject right) {
        container = handContainers[id];
        transformer = handTransformer[id];
        left = handObjectLefts[id];
        right = handObjectRights[id];
    }

    public void LoadHats() {
        foreach (AccesoriesDatabase.HatAccesoryPrefabEntry entry in AccesoriesDatabase.Instance.hatAccesoryEntries) {
            AccesoriesDatabase.HatAccesoryPrefabEntry prefab = AccesoriesDatabase.Instance.GetHat(entry.id);

            // Hats without a prefab are skipped entirely, so GetHat for such an id throws
            // KeyNotFoundException.
            if (prefab.Prefab != null) {
                GameObject acc = GameObject.Instantiate(accessoryContainerPrefab, this.transform, false) as GameObject;
                GameObject trans = acc.transform.GetChild(0).gameObject;
                trans.GetComponent<BoundingCalculator>().accType = AccesoryType.Hat;
                GameObject hat = GameObject.Instantiate(prefab.Prefab, trans.transform) as GameObject;
                hatObjects.Add(prefab.id, hat);
                hatContainers.Add(prefab.id, acc);
                hatTransformers.Add(prefab.id, trans);
            }
        }
    }

    public void GetHat(HatId id, out GameObject container, out GameObject hatObject, out GameObject transformer) {
        container = hatContainers[id];
        hatObject = hatObjects[id];
        transformer = hatTransformers[id];
    }

    public void LoadCharacters() {
        List<Ball> allPrefab = PrefabDatabase.Instance.GetAllBallPrefab();
        foreach (Ball x in allPrefab) {
            GameObject character = GameObject.Instantiate(characterContainerPrefab, this.transform, false) as GameObject;
            GameObject blob = GameObject.Instantiate(x.gameObject, character.transform) as GameObject;
            // The id comes from the MovableAccessories component on the prefab, so two prefabs
            // with the same id make Add throw.
            CharacterId charId = x.GetComponent<MovableAccessories>().thisCharacter;
            containers.Add(charId, character);
            characters.Add(charId, blob);
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException unless LoadCharacters has added the id.
    /// </summary>
    public void GetCharacter(CharacterId id, out GameObject container, out GameObject blob) {
        container = containers[id];
        blob = characters[id];
    }
}
