using UnityEngine;

[System.Serializable]
public class RenderGrabber : MonoBehaviour {
  public Renderer display;
  public bool grab;

  public RenderGrabber() {
    grab = true;
  }
  public virtual void Start() {
    
  }

  public virtual void Update() {
    
  }

  public virtual void OnPostRender() {
    if(grab) {
      Debug.Log("grab go yeah!");
      Texture2D tex = new Texture2D(128, 128);
      // Screen coordinates start bottom-left, so this copies the lower-left corner.
      tex.ReadPixels(new Rect(0,0,128,128),0,0);//read the pixels of the rendered screen picture
      tex.Apply();//upload it to the GPU

      display.material.mainTexture = tex;
      // Cleared so only the first finished frame is copied into the display.
      grab = false;
    }
  }

}
