/*
 * Lets the user paint on a square RGBA texture shown in a RawImage, using input-system touch or
 * the left mouse button. Start creates a transparent texture, builds a circular soft brush stamp
 * and wires the clear, eraser and pen buttons. While the pen is on, Update maps the pointer onto
 * texture pixels, stamps along the path from the previous frame's point, and uploads the texture
 * once per frame. Colour and size changes rebuild the stamp and close the option panels.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Drawing
{
    public class DrawingCanvas : MonoBehaviour
    {
        
        /// <summary>
        /// drawColor and opacity are baked into the stamp, so a change takes effect only after
        /// PrecomputeBrush runs again.
        /// </summary>
        public Color drawColor = Color.cyan;  
        public int brushSize = 10;            
        public float spacing = 0.1f;          
        public float opacity = 0.7f;         
        /// <summary>
        /// Used for both width and height, and read only in Start when the texture is created.
        /// </summary>
        public int textureSize = 1024;         

       
        
        public RawImage drawSurface;       
        public Button penButton;
        public Button buttonColor;
        public Button clearButton;            
        public Button eraseButton;
        public GameObject[] panels;

        private Texture2D _drawTexture;       
        private RectTransform _rectTransform;  
        /// <summary>
        /// Null between strokes, so the first frame of contact stamps once instead of drawing a
        /// line from where the last stroke ended.
        /// </summary>
        private Vector2? _lastDrawPoint;       

        /// <summary>
        /// Row-major stamp with (2·brushSize+1)² entries. DrawBrush indexes it using the current
        /// brushSize, so it must be rebuilt whenever brushSize changes, as SetSize does.
        /// </summary>
        private Color[] _brushPixels;          
        private int _brushDiameter;            

        /// <summary>
        /// Set by DrawBrush so that all stamps from one frame share a single Apply in Update.
        /// </summary>
        private bool _needsApply = false;
        private bool _isPenActive = false;     
        
        
        public Image _penImage;
        public Image _buttonImageColor;
        public Image _eraseImageColor;
        private TouchController _touchController;
        private bool erasing;

        private void Awake()
        {
            _touchController = new TouchController(); 
        }
        
        private void OnEnable()
        {
            _touchController.Enable();
        }

        private void OnDisable()
        {
            _touchController.Disable();
        }
        void Start()
        {
            // The surface stays hidden until the pen is toggled on.
            drawSurface.gameObject.SetActive(false);
            _rectTransform = drawSurface.GetComponent<RectTransform>();
            
            _drawTexture = new Texture2D(textureSize, textureSize, TextureFormat.RGBA32, false)
            {
                filterMode = FilterMode.Bilinear,
                wrapMode = TextureWrapMode.Clamp
            };

            ClearTexture();

            drawSurface.texture = _drawTexture;
            
            PrecomputeBrush(); 
            
            clearButton.onClick.AddListener(ClearTexture);
            eraseButton.onClick.AddListener(ToggleEraser);
            penButton.onClick.AddListener(TogglePen);
        }
        private void ToggleEraser()
        {
            erasing = !erasing;
            _eraseImageColor.color = erasing ? Color.green : Color.white;
        }
        void PrecomputeBrush()
        {
            int r = brushSize;
            // For example, brushSize 10 gives a 21 × 21 stamp with 441 entries.
            _brushDiameter = r * 2 + 1;
            _brushPixels = new Color[_brushDiameter * _brushDiameter];

            float rSquared = r * r; 

            for (int y = -r; y <= r; y++)
            {
                for (int x = -r; x <= r; x++)
                {
                    // The offset (-r, -r) maps to index 0 and the centre maps to r·d + r; with r =
                    // 10 that is 10·21 + 10 = 220.
                    int pixelIndex = (y + r) * _brushDiameter + (x + r);
                    float distSquared = x * x + y * y;

                    if (distSquared <= rSquared)
                    {
                        // Alpha falls linearly from opacity at the centre to 0 at the rim; at r =
                        // 10 and distance 5 with opacity 0.7 it is 0.35. brushSize 0 gives a single
                        // pixel at the brush's opacity; the divisor is at least 1, so it is never 0/0.
                        float alpha = Mathf.Clamp01(1.0f - (Mathf.Sqrt(distSquared) / Mathf.Max(r, 1))) * opacity;

                        _brushPixels[pixelIndex] = new Color(drawColor.r, drawColor.g, drawColor.b, alpha);
                    }
                    else
                    {
                        // Outside the circle the stamp is clear.
                        _brushPixels[pixelIndex] = Color.clear;
                    }
                }
            }
        }
        void Update()
        {
            if (!_isPenActive) return;
            // Contact above 0 means a finger is down. A held left mouse button overrides both the
            // contact flag and the position.
            bool touchActive = _touchController.Touch.PrimaryTouchContact.ReadValue<float>() > 0f;
            Vector2 touchPos = _touchController.Touch.PrimaryFingerPosition.ReadValue<Vector2>();
            if (Input.GetMouseButton(0)) 
            {
                touchActive = true;
                touchPos = Input.mousePosition;
            }
            
            if (touchActive)
            {
                Vector2 localPoint;
                // Passing a null camera treats the rect as part of a screen-space overlay canvas.
                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(
                        _rectTransform, touchPos, null, out localPoint))
                {
                    Rect rect = _rectTransform.rect;
                    // With the rect's pivot at its centre, local x from -w/2 to w/2 maps onto
                    // 0..1. For example, width 500 and x = 125 give 0.75, which on a 1024 texture
                    // is pixel 768.
                    float uvX = (localPoint.x + rect.width / 2f) / rect.width;
                    float uvY = (localPoint.y + rect.height / 2f) / rect.height;
      
                    Vector2 drawPoint = new Vector2(
                        uvX * _drawTexture.width,
                        uvY * _drawTexture.height
                    );
                    if (_lastDrawPoint.HasValue)
                    {
                        float distance = Vector2.Distance(_lastDrawPoint.Value, drawPoint);
                        // Stamps are placed every `spacing` pixels so fast moves leave no gaps. A
                        // 3-pixel move at spacing 0.1 gives 30 steps, which means 31 stamps
                        // including both ends.
                        int steps = Mathf.CeilToInt(distance / spacing);

                        for (int i = 0; i <= steps; i++)
                        {
                            Vector2 interpPoint = Vector2.Lerp(_lastDrawPoint.Value, drawPoint, (float)i / steps);
                            DrawBrush(interpPoint);
                        }
                    }
                    else
                    {
                        DrawBrush(drawPoint);
                    }

                    // Kept for the next frame's interpolation, and cleared when contact ends so
                    // separate strokes are not joined.
                    _lastDrawPoint = drawPoint;
                }
            }
            else
            {
                _lastDrawPoint = null;
            }
            if (_needsApply)
            {
                _drawTexture.Apply();
                _needsApply = false;
            }
        }
        
        private void DrawBrush(Vector2 pos)
        {
            // Flooring puts the stamp centre on a whole pixel. Stamp pixels that fall off the
            // texture are skipped below, so strokes near an edge are clipped.
            int centerX = Mathf.FloorToInt(pos.x);
            int centerY = Mathf.FloorToInt(pos.y);

            int r = brushSize;

            for (int y = -r; y <= r; y++)
            {
                for (int x = -r; x <= r; x++)
                {
                    int texX = centerX + x;
                    int texY = centerY + y;

                    if (texX < 0 || texX >= _drawTexture.width) continue;
                    if (texY < 0 || texY >= _drawTexture.height) continue;

                    int brushIndex = (y + r) * _brushDiameter + (x + r);
                    Color newColor = _brushPixels[brushIndex];
                  
                    // Skips the clear corners outside the circle, so only the round area is read
                    // and written.
                    if (newColor.a <= 0) continue;

                    
                    Color baseColor = _drawTexture.GetPixel(texX, texY);
                    // In eraser mode both alphas become 0, so BlendColors returns Color.clear and
                    // the whole circle turns transparent, whatever the stamp's falloff.
                    if (erasing)
                    {
                        baseColor.a = 0;
                        newColor.a = 0;
                    }
                    Color finalColor = BlendColors(baseColor, newColor);

                    _drawTexture.SetPixel(texX, texY, finalColor);
                }
            }

            _needsApply = true;
        }
        private static Color BlendColors(Color baseColor, Color newColor)
        {
            // Source-over compositing. A new alpha of 0.7 over a base of 0.5 gives 0.7 + 0.5·0.3 =
            // 0.85.
            float finalAlpha = newColor.a + baseColor.a * (1f - newColor.a);

            // A near-zero result returns transparent instead of dividing the colour sums by almost
            // nothing.
            if (finalAlpha < 0.001f)
                return Color.clear;

            // Each colour is weighted by its alpha, and dividing by the final alpha gives
            // straight, non-premultiplied colour.
            float finalR = (newColor.r * newColor.a + baseColor.r * baseColor.a * (1f - newColor.a)) / finalAlpha;
            float finalG = (newColor.g * newColor.a + baseColor.g * baseColor.a * (1f - newColor.a)) / finalAlpha;
            float finalB = (newColor.b * newColor.a + baseColor.b * baseColor.a * (1f - newColor.a)) / finalAlpha;

            return new Color(finalR, finalG, finalB, finalAlpha);
        }

        private void ClearTexture()
        {
            // One entry per texel; at 1024 that is 1,048,576 colours, written and uploaded in one
            // go.
            Color[] clearPixels = new Color[_drawTexture.width * _drawTexture.height];

            for (int i = 0; i < clearPixels.Length; i++)
            {
                clearPixels[i] = Color.clear;
            }

            _drawTexture.SetPixels(clearPixels);
            _drawTexture.Apply();
        }
        
        void OnValidate()
        {
            // Runs only in play mode after Start has built the texture, so inspector edits to the
            // brush fields rebuild the stamp live.
            if (Application.isPlaying && _drawTexture != null)
            {
                PrecomputeBrush();
            }
        }

        private void TogglePen()
        {
            _isPenActive = !_isPenActive;
            _penImage.color = _isPenActive ? Color.green : Color.white;
            if (drawSurface)
                drawSurface.gameObject.SetActive(_isPenActive);
        }
        public void SetDrawColor(Color newColor)
        {
            drawColor = newColor;
            _buttonImageColor.color = drawColor;
            PrecomputeBrush();
            // Picking a colour or size also closes every panel in `panels`.
            ObjectDeActive();
        }
        public void SetSize(int size)
        {
            brushSize = size;
            PrecomputeBrush();
            ObjectDeActive();
        }
        private void ObjectDeActive()
        {
            foreach (GameObject panel in panels)
            {
                panel.SetActive(false);
            }
        }
    }
}
