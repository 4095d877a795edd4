/*
 * Saves and loads a block-built object as a CarEntity. Saving serializes the hierarchy under root
 * into compressed bytes. It then either adds a new record or updates the existing one through
 * BuildDataDataManager, reports each cart item to analytics, and settles the cart. Loading turns
 * the entity's bytes into _GameItems, and MakeObject then builds GameObjects from them, so
 * LoadBinary must run first. isNew chooses between add and update, and Reset returns the object to
 * the new state. A coroutine renders the main camera without its skybox into a PNG thumbnail file.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Collections;
using System.IO;

public class _GameSaveLoad : MonoSingleton<_GameSaveLoad>
{
    public bool hasGUI = true;

    public GameObject root;
    public BlockSet blockSet;

    /// <summary>
    /// While true, the next save calls Add; a successful Add sets it to false, so later saves
    /// update the same record with Set.
    /// </summary>
    public bool isNew = true;
    public CarEntity carEntity = new CarEntity();
    private bool isSaving;
    private bool isLoading;

    private Rect _Save, _Load;
    private Rect _SaveMSG, _LoadMSG;

    private bool _ShouldSave, _ShouldLoad;
    private bool _SwitchSave, _SwitchLoad;

    /// <summary>
    /// Filled by LoadBinary and read by MakeObject.
    /// </summary>
    private List<SerializedCar> _GameItems = new List<SerializedCar>();

    private string _data = string.Empty;


    void Start()
    {
        // On a 1920x1080 screen, width is 96 and height is 54.
        float width = Screen.width * 0.05f;
        float height = Screen.height * 0.05f;
        _Save = new Rect(width * 0.05f, Screen.height - Screen.height * 0.05f, width, height);
        _Load = new Rect(width * 0.1f, Screen.height * 0.2f + height * 1.2f, width, height);
        _SaveMSG = new Rect(10, 120, 400, 40);
        _LoadMSG = new Rect(10, 140, 400, 40);

        if (root == null)
        {
            root = GameObject.Find("Artifact");
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Reset()
    {
        isNew = true;
        carEntity = new CarEntity();
        _GameItems.Clear();
    }


    /// <summary>
    /// Exceptions are logged, not rethrown, and carEntity keeps its previous value when SaveBinary
    /// throws.
    /// </summary>
    public void Save()
    {
        try
        {
            isSaving = true;
            carEntity = SaveBinary();
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
        }
        finally
        {
            isSaving = false;
        }
    }


    private void CreateXML()
    {
        string _FilePath = FileSaveLoadHelper.GetPath();
        BlockStore.WriteToFile(_FilePath, _data);
    }



    public CarEntity SaveBinary()
    {
        if (root == null)
        {
            root = GameObject.Find("Artifact");
            if (root == null)
            {
                throw new System.Exception("root is empty");
            }
        }

        // When the cart can't be paid, nothing is serialized or stored, and the current entity is
        // returned unchanged.
        if( MonoSingleton<InventoryCartDataManager>.Instance.CanPayExpenses() == false )
        {
            return this.carEntity;
        }

        carEntity.data = BlockStore.SerializeWithCompressionToByteArray(root.transform);

        // Save or Update Cloud
        if (isNew)
        {
            if (string.IsNullOrEmpty(carEntity.name))
            {
                carEntity.name = "No Name";
            }

            int resultCode;
            // On success, resultCode is used as the id for reading back the stored entity, which
            // replaces the local one. On failure it is logged, and isNew stays true, so the next
            // save calls Add again.
            bool success = MonoSingleton<BuildDataDataManager>.Instance.Add(carEntity, out resultCode);

            if (success)
            {
                var newCarEntity = MonoSingleton<BuildDataDataManager>.Instance.Get(resultCode);
                carEntity = newCarEntity;
                isNew = false;
                Debug.Log("Data Saved:" + carEntity.id + " " + carEntity.name);
            }
            else
            {
                Debug.Log("Save failed:" + resultCode);
            }
        }
        else
        {
            MonoSingleton<BuildDataDataManager>.Instance.Set(carEntity);
        }

        // 課金データ報告
        foreach( var item in MonoSingleton<InventoryCartDataManager>.Instance.ItemsInCart )
        {
            int blockId = item.Key;
            int count = item.Value;

            // GetOneById must find every block id in the cart, because its displayName goes into
            // the event label "id:name".
            Block block = MonoInstance<BlockSet>.Instance.GetOneById(blockId);
            GoogleAnalyticsTracker.LogEvent("Purchase", "Block", blockId + ":" + block.displayName, count);
        }
        // 支払い処理開始
        MonoSingleton<InventoryCartDataManager>.Instance.PayExpenses();
        MonoSingleton<InventoryItemStockDataManager>.Instance.Flush();
        return this.carEntity;
    }

    public bool LoadBinary()
    {
        // A record without binaryBody is fetched again by id, but deserialization always reads
        // data. The method returns true on every path that completes.
        if (string.IsNullOrEmpty(carEntity.binaryBody))
        {
            carEntity = MonoSingleton<BuildDataDataManager>.Instance.Get(carEntity.id);
        }
        _GameItems = BlockStore.DeserializeWithDecomporessionFromByteArray(carEntity.data);
        return true;
    }

    public void MakeObject(Transform parent)
    {
        BlockStore.MakeObject(_GameItems, parent, this.blockSet);
    }
    private IEnumerator _CreateThumbnail()
    {
        // Waits until the frame has finished rendering before the camera is reused for the
        // capture.
        yield return new WaitForEndOfFrame();

        int width = Screen.width;
        int height = Screen.height;

        Texture2D tex = new Texture2D(width, height, TextureFormat.ARGB32, false);

        Camera activeCamera = Camera.main;

        // Skyboxが写りこんでしまうので除去
        Material skyboxMaterial = activeCamera.GetComponent<Skybox>().material;
        activeCamera.GetComponent<Skybox>().material = null;
        activeCamera.GetComponent<Skybox>().enabled = false;

        // Clearing to a colour with zero alpha, with the GUI layer off, leaves a transparent
        // background around the object in the ARGB32 capture.
        activeCamera.clearFlags = CameraClearFlags.Color;
        activeCamera.GetComponent<GUILayer>().enabled = false;
        activeCamera.backgroundColor = new Color(0, 0, 0, 0);

        RenderTexture rt = new RenderTexture(width, height, 24);
        activeCamera.targetTexture = rt;

        activeCamera.Render();

        // ReadPixels copies from the active render texture, so rt must be made active before the
        // read.
        RenderTexture.active = rt;
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        var bytes = tex.EncodeToPNG();

        activeCamera.GetComponent<GUILayer>().enabled = true;
        activeCamera.GetComponent<Skybox>().material = skyboxMaterial;
        // The clear flags are restored to Skybox whatever they were before the capture.
        activeCamera.clearFlags = CameraClearFlags.Skybox;
        activeCamera.GetComponent<Skybox>().enabled = true;
        activeCamera.targetTexture = null;
        RenderTexture.active = null;

        // Both textures are created on every capture, so they are destroyed here to free their
        // memory.
        DestroyImmediate(rt);
        DestroyImmediate(tex);

        string path = GetCarThumbnailPath();
        File.WriteAllBytes(path, bytes);
    }
    public string GetCarThumbnailPath()
    {
        return FileSaveLoadHelper.GetCarThumbnailPath(this.carEntity); 
    }

    private void CreateThumbnail()
    {

        StartCoroutine(this._CreateThumbnail());
    }

}
