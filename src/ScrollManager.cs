/*
 * Fills the Scroll on the same object with chapter items and positions it. OpenScroll copies the
 * story book's chapters into a list and passes it to Scroll.AddList with the ScrolItemChapter
 * component name. It then resets the horizontal scrollbar and starts a coroutine that adds native
 * ads one frame later. It scrolls to the latest chapter right away and again once the ads are
 * inserted.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class ScrollManager : MonoBehaviour {
    public Sprite[] spriteChapterThumb;
    public static Dictionary<string, Sprite> dicSpriteChapterThumb;
    private Scroll scroll;

    public void Awake() {
        scroll = GetComponent<Scroll>();
        // The dictionary is static and rebuilt on every Awake. Two sprites with the same name make
        // Add throw.
        dicSpriteChapterThumb = new Dictionary<string, Sprite>();
        foreach (Sprite sprite in spriteChapterThumb) {
            dicSpriteChapterThumb.Add(sprite.name, sprite);
        }
    }
    public void OpenScrollAfter(string name) {
        // The pending coroutine is stopped by name first, so repeated calls restart the delay and
        // only the last request opens the scroll.
        StopCoroutine("OpenScrollAfterCorutine");
        StartCoroutine("OpenScrollAfterCorutine", name);
    }

    private IEnumerator OpenScrollAfterCorutine(string name) {
        yield return new WaitForSeconds(GlobalVariables.timeForScrollRefresh);
        OpenScroll(name);
    }

    public void OpenScroll (string name) {
        bool isAddNativeAds = false;
        List<object> list = new List<object>();
        switch (name) {
            case "Chapter":
                foreach (StoryChapter chapter in GlobalVariables.storyBook.listChapter) {
                    list.Add(chapter);
                }
                scroll.AddList("ScrolItemChapter", list);
                break;
            default:
                Debug.LogError("Pozvana je kategorija sa razlicitim imenom: - " + name);
                break;
        }
        transform.parent.GetComponent<UnityEngine.UI.ScrollRect>().horizontalScrollbar.value = 0;
        if (isAddNativeAds == false) {
            StartCoroutine("AddNativeAds");
        }
        scroll.ScrollToLast();
    }
    public IList createList(System.Type myType) {
        System.Type genericListType = typeof(List<>).MakeGenericType(myType);
        return (IList)System.Activator.CreateInstance(genericListType);
    }

    private IEnumerator AddNativeAds() {
        yield return null;
        int tempIndexNative = GlobalVariables.GetLastUnlockSceneIndex();
        GameObject.Find("Canvas").GetComponent<NativeManager>().AddToScrollUI(gameObject, tempIndexNative+ 1);
        scroll.ScrollToLast();
    }
}
