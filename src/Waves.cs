/*
 * Scrolls the main texture of the first material by feeding one time counter into the X and/or Y
 * UV offset each frame, as the two flags choose.
 */
using UnityEngine;

public class Waves : MonoBehaviour {

    public Mesh mesh;
    private Vector3[] verts;
    private Vector2[] uvs0;
    private Vector2[] uvs;
    private int size;
    private Vector2 uv;
    private Vector3 v;
    public float rate = 0.03f;
    public float speed = 0.9f;
    public float upintensity = 0.005f;
    public float sideintensity = -0.5f;
    private Vector3 upMotion;
    private Vector3 orginalPos;
    private Texture waterMat;
    private float t;
    public bool offsetX;
    public bool offsetY;

    void Start () {
        waterMat = GetComponent<Renderer>().material.mainTexture;
        verts = mesh.vertices;
        uvs0 = mesh.uv;
        size = verts.Length;
        uvs = new Vector2[size];
        orginalPos = transform.position;
    }
	
	void Update () {
      
       // At 0.005 per second the counter needs about 200 seconds to reach 1.
       t += Time.deltaTime * 0.005f;

       if ( offsetX) {  
                uv.x = t;
                // The counter wraps to zero only in this branch, so with offsetX off it grows
                // without limit.
                if ( t > 1f ) { 
                    t = 0f;
                }
       }

        if (offsetY) {
            uv.y = t;
        }

        GetComponent<Renderer>().materials[0].SetTextureOffset("_MainTex", uv);
        upMotion =  new Vector3(0,Mathf.Sin(Time.time) * upintensity * speed,0);
    }


 
}
