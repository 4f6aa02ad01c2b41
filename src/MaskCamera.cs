/*
 * Implements a scratch-off ticket drawn with immediate-mode GL into a 40 by 40 pixel area of the
 * render target. Each frame, Process turns a mouse press inside the ticket's world bounds into a
 * hole position on that grid. OnPostRender then stamps the eraser material there, reads the pixels
 * back and, once the share of nonzero-alpha pixels reaches percent_to_show, counts the ticket as
 * erased on LivingRoom and starts the reveal fade. SetCurrentTicketsSide must run before Process
 * or OnPostRender, since both use currentTicket and screen_rect. Process is public and is not a
 * Unity message, so it has to be called each frame from elsewhere.
 */
using System;
using UnityEngine;
using OBTAVEL;


public class MaskCamera : MonoBehaviour
{
    public  static MaskCamera Instance;
    /// <summary>
    /// Fraction from 0 to 1 of the 1600 grid pixels that must have nonzero alpha before the reveal
    /// starts; the default 0.9 means 1440 pixels.
    /// </summary>
    public float percent_to_show = 0.9f;
    /// <summary>
    /// Divides the eraser texture size: a 90-pixel-wide eraser texture covers 90 / 9 = 10 cells, a
    /// quarter of the 40-cell grid.
    /// </summary>
    private float scale = 9f;
   
    private int width = 40;
    
    private int height = 40;
    
    private float showing_time = 1f;
    
    public Material eraser_material;
    
    private GameObject currentTicket;
    
    /// <summary>
    /// When true, the next OnPostRender clears the render target to transparent black once, giving
    /// a fresh grid for a new ticket.
    /// </summary>
    private bool clear_gl;
    
    private Rect screen_rect;
   
    /// <summary>
    /// Grid position of this frame's stroke, or null when nothing is to be cut; Process resets it
    /// at the start of every call.
    /// </summary>
    private Vector2? newHolePosition;
    
    /// <summary>
    /// With image_showing the flags give three phases: erasing (both false), fading (showing) and
    /// done (shown); input and hole cutting run only in the erasing phase.
    /// </summary>
    private bool image_shown;
    
    private bool image_showing;
    
    private float cur_time;
    
    //Партиклы очистки
    [SerializeField] private ParticleSystem particle;
    
    	// Use this for initialization
	void Awake () 
	{   
        Instance = this;
	}
      
    public void Init()
    {
        //Размер холста очистки
        screen_rect.x = currentTicket.GetComponent<Renderer>().bounds.min.x;
        screen_rect.y = currentTicket.GetComponent<Renderer>().bounds.min.y;
        screen_rect.width = currentTicket.GetComponent<Renderer>().bounds.size.x;
        screen_rect.height = currentTicket.GetComponent<Renderer>().bounds.size.y; 

        currentTicket.GetComponent<Renderer>().material.SetFloat("_Alpha", 1f);
        image_showing = false;
        image_shown = false;
        clear_gl = true;    
        newHolePosition = null;       
        currentTicket.SetActive(true);
    }
    
    public void Release()
    {
        image_showing = false;
        image_shown = false; 
    }
    
    public void SetCurrentTicketsSide(GameObject ticket, float percentToShow)
    {
        currentTicket = ticket;
        // Order matters: the percent and currentTicket must be set before Init reads the ticket's
        // renderer.
        SetPercentToShow(percentToShow);
        Init();
        Release();
    }

    public void SetPercentToShow(float value)
    {
        percent_to_show = value;
    }

    public void ShowImage()
    {
        image_showing = true;
        image_shown = false;
        cur_time = 0f;
    }
    
    
    //Метод изменяет текстуру затирирания билета, обработка на юнити
    public void Process()
    {
        newHolePosition = null;
        if (!image_showing && !image_shown)
        {
            //Проверянем, если нажимают на бинет 
            
            if (Input.GetMouseButton(0))
            {
                
               
                //Получаем точку нажатия
                Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition) ;
                Rect rr = screen_rect;
                
                //проверяем, если нажали на бибет
                if (rr.Contains(point))
                {                    
                    if (!AudioController.IsSoundPlaying("Erase_ticket", StreamGroup.FX))
                    {
                        AudioController.PlaySound("Erase_ticket", StreamGroup.FX);
                    }

                    if (particle.isStopped)
                    {
                        particle.Play();    
                    }                    
                    particle.transform.position = point;
                    // Maps the point linearly onto grid cells; for example, with bounds x from -2
                    // to 2, a click at x = 1 gives grid x = 40 * 3 / 4 = 30.
                    newHolePosition = new Vector2(width * (point.x - rr.xMin) / rr.width, height * (point.y - rr.yMin) / rr.height);                    
                }
                else
                {                    
                    if (particle.isPlaying)
                    {
                        particle.Stop();    
                    }                    
                }
            }
            else
            {
                if (particle.isPlaying)
                {
                    particle.Stop();    
                }                
            }


        }
        
        if (image_showing)
        {             
            cur_time += Time.deltaTime;
            // Fades _Alpha from 0.5 down to 0 over showing_time (1 second); Lerp clamps, so the
            // last frame lands at 0.
            currentTicket.GetComponent<Renderer>().material.SetFloat("_Alpha", Mathf.Lerp(0.5f, 0f, cur_time / showing_time));
            if (cur_time >= showing_time)
            {
                image_showing = false;
                image_shown = true;
            }
        }
    }
    
    //Метод определяет процент очистки билета
    private float CleaningPercent(Texture2D texture)
    {
        int count = 0;
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                // Any pixel whose alpha is not exactly 0 counts, so partly erased pixels count as
                // cleared.
                if (texture.GetPixel(i, j).a != 0)
                {                    
                    count++;
                }
            }
        }

        // Divides by the 1600 grid pixels; for example, 1440 counted pixels gives 0.9.
        return (float) count / (width * height);
    }
    
    //Метод костыль (Код должен быть включен и отключен в сцене)
    public void OnPostRender () 
    {
        if (!(image_shown || image_showing))
        {
            if (clear_gl)
            {
                clear_gl = false;
                GL.Clear(false, true, new Color(0, 0, 0, 0));
            }             
            if (newHolePosition != null)
            {
                // The grid is read before CutHole draws, so each stroke is counted on the next
                // frame's read.
                Texture2D texture = GetTexture();
                UnityEngine.Object.Destroy(CutHole(new Vector2(width, height), (Vector2) newHolePosition));
               
                
                if (CleaningPercent(texture) >= percent_to_show)
                {
                    particle.Stop();
                    AudioController.StopSound("Erase_ticket", StreamGroup.FX);
                    // Reaching the threshold stops the particles and the sound and increments
                    // LivingRoom's counter; ShowImage then switches to the fading phase, so later
                    // frames skip this block.
                    LivingRoom.instance.erasedNum++;
                    ShowImage();
                }  
                
                // The sampled texture is destroyed each frame, as is the one CutHole returns.
                UnityEngine.Object.Destroy(texture);
            }
        }
	}
    
    public Texture2D GetTexture ()
    {
	    var texture = new Texture2D(width, height);
	    // Reads from the active render target, starting at its bottom-left corner, the same 40 by
	    // 40 region the eraser draws into.
	    texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
	    texture.Apply(false);
	    texture.Compress(false);
        return texture;
    }
    
    private Texture2D CutHole (Vector2 imageSize, Vector2 imageLocalPosition)
    {
	    var uv = new Rect(0, 0, 1, 1);
	    // Quad centred on the hole: the corner is the grid position minus half the scaled eraser
	    // size, and everything is divided by the grid size to land in the 0 to 1 space that
	    // GL.LoadOrtho sets up.
	    var tagretSize = new Rect((imageLocalPosition.x - 0.5f * eraser_material.mainTexture.width / scale) / imageSize.x,
	    (imageLocalPosition.y - 0.5f * eraser_material.mainTexture.height / scale) / imageSize.y,
	    eraser_material.mainTexture.width / (imageSize.x * scale), eraser_material.mainTexture.height / (imageSize.y * scale));
	    
        GL.PushMatrix();
	    GL.LoadOrtho();
	    // Draws one textured quad per material pass, with corners listed top-left, top-right,
	    // bottom-right, bottom-left and matching UVs.
	    for (var p = 0; p < eraser_material.passCount; p++)
	    {
		    eraser_material.SetPass(p);
		    GL.Begin(GL.QUADS);
		    GL.Color(Color.white);
		    GL.TexCoord2(uv.xMin, uv.yMax);  GL.Vertex3(tagretSize.xMin, tagretSize.yMax, 0);
		    GL.TexCoord2(uv.xMax, uv.yMax);  GL.Vertex3(tagretSize.xMax, tagretSize.yMax, 0);
		    GL.TexCoord2(uv.xMax, uv.yMin);  GL.Vertex3(tagretSize.xMax, tagretSize.yMin, 0);
		    GL.TexCoord2(uv.xMin, uv.yMin);  GL.Vertex3(tagretSize.xMin, tagretSize.yMin, 0);
		    GL.End();
	    }
        GL.PopMatrix();
  
        
	    var newTexture = new Texture2D(width, height);
	    newTexture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
	    var makeNoLongerReadable = false;
	    newTexture.Apply(makeNoLongerReadable);
	    var highQuality = false;
	    newTexture.Compress(highQuality);
	    RenderTexture.active = null;
	    return newTexture;
    }
}
