using System.IO;
using System.Linq;
using Battlehub.RTEditor;
using Battlehub.RTHandles;
using Battlehub.RTSaveLoad;
using Battlehub.UIControls;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The runtime editor's project (ProjectTemplate) saved as "<Name>.rte" and loaded back; its resources window
// (RuntimeResources) lists a folder's items, renames a scene and removes it after the confirmation popup.
public class RuntimeEditorTests
{
    [Fact]
    public void ProjectIsSavedLoadedBackListedRenamedAndRemoved()
    {
        string data = GameHost.UseFreshDataFolder();
        var root = new GameObject("Editor");
        var template = root.AddComponent<ProjectTemplate>();
        template.Name = "Level Project";
        var material = new Material(Shader.Find("Standard")) { name = "Ground" };
        template.ExposeToEditor(material);
        template.CreateProject();
        Assert.True(File.Exists(Path.Combine(data, "RTSaveLoad", "Level Project.rte")));

        ProjectItem scenes = RuntimeEditorApplication.ActiveProject.Find(p => p.Id == "Scenes");
        scenes.AddChild(new ProjectItem("Level 1", ProjectItemType.Scene));
        template.SaveProject();
        RuntimeEditorApplication.ActiveProject = null;
        template.LoadProject();
        ProjectItem project = RuntimeEditorApplication.ActiveProject;
        Assert.Equal(new[] { "Images", "Materials", "Meshes", "Other", "Prefabs", "Scenes" }, project.Children.Select(c => c.Id));
        ProjectItem materials = project.Find(p => p.Id == "Materials");
        Assert.Equal(material.GetMappedInstanceID().ToString(), Assert.Single(materials.Children).Id);
        scenes = project.Find(p => p.Id == "Scenes");

        var itemPrefab = new GameObject("Item");
        var presenter = new GameObject("Presenter", typeof(Text));
        presenter.transform.SetParent(itemPrefab.transform);
        new GameObject("Resource", typeof(RuntimeResource)).transform.SetParent(presenter.transform);
        var listPrefab = new GameObject("List");
        listPrefab.AddComponent<ListBox>().ItemContainerPrefab = itemPrefab;
        var window = new GameObject("Resources");
        window.SetActive(false);
        var resources = window.AddComponent<RuntimeResources>();
        resources.ListBoxPrefab = listPrefab;
        resources.ProjectItemFilter = ProjectItemType.Any;
        window.SetActive(true);
        try
        {
            resources.Folders = new[] { materials, scenes };
            ListBox list = window.GetComponentInChildren<ListBox>();
            Assert.Equal(new[] { "Ground", "Level 1" }, list.GetComponentsInChildren<ItemContainer>()
                .Select(c => c.ItemPresenter.GetComponent<Text>().text));

            ItemContainer scene = list.GetItemContainer(scenes.Children[0]);
            var click = new PointerEventData(EventSystem.current) { clickCount = 1 };
            scene.OnPointerDown(click);   // the window becomes the active one
            scene.OnPointerClick(click);  // select
            scene.OnPointerClick(click);  // rename
            scene.EditorPresenter.GetComponentInChildren<InputField>().text = "Intro";
            scene.EditorPresenter.GetComponentInChildren<InputField>().onEndEdit.Invoke("Intro");
            Assert.Equal("Intro", scenes.Children[0].Id);
            Assert.Contains("Intro", File.ReadAllText(Path.Combine(data, "RTSaveLoad", "Level Project.rte")));

            Input.Press(KeyCode.Delete);
            GameHost.Frames(2);
            GameObject popup = GameObject.Find("PopupWindow");
            popup.GetComponentsInChildren<Button>().First(b => b.name == "OK").onClick.Invoke();
            GameHost.Frames(1);
            Assert.Equal(new[] { "Ground" }, list.GetComponentsInChildren<ItemContainer>().Select(c => c.ItemPresenter.GetComponent<Text>().text));
        }
        finally
        {
            foreach (var go in new[] { window, listPrefab, itemPrefab, root, GameObject.Find("PopupWindow") }) if (go != null) Object.DestroyImmediate(go);
            RuntimeEditorApplication.ActiveProject = null;
        }
    }
}
