/*
 * Debug-mode-only button that clears all PlayerPrefs, deletes .rec, .gif, .set and .png files from
 * persistent data and then turns off UI touch.
 */
using System.IO;    
using LitJson;
using UnityEngine;

public class NorsalixResetButton : NorsalixCommButtonView {
    void Start() {
        gameObject.SetActive(GlobalSettingData.Instance.isDebugMode);
    }

    public override void OnBtnClickEvent() {
        base.OnBtnClickEvent();
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        string[] ext=new string[]{"*.rec","*.gif","*.set","*.png"};
        string path=Application.persistentDataPath;
        for (int j=0; j<ext.Length; j++) {
            // GetFiles searches only the top folder, so subfolders keep their files; each
            // extension's count is logged as an error.
            string[] files=Directory.GetFiles(path,ext[j]);
            Debug.LogError("File ["+ext[j]+"] count "+files.Length);
            for (int i=0; i!=files.Length; ++i) {
                if (File.Exists(files[i])) {
                    File.Delete(files[i]);
                }
            }
        }
        NorsalixEvents.enableUiTouch = false;
    }
}
