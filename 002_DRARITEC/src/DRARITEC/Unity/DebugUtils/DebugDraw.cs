using UnityEngine;

namespace DRARITEC.Unity.DebugUtils {
    ///  <summary>
    ///  Debug drawing utilities.
    ///  You can draw lines, polylines and polygons.
    ///  You can also draw simple shapes, like circle, rectangle, star, cross, bounds and capsule.
    ///  Colliders drawing (like BoxCollider, SphereCollider, CapsuleCollider) also supported.
    ///  </summary>
    public class DebugDraw {
        #region DebugDraw renderers
        /// <summary>
        /// Rendering goes through these delegates so SetRendererType can swap the backend without
        /// changing any drawing method.
        /// </summary>
        delegate void RenderLinesCallback(Vector3[] points, bool closed);
        delegate void RenderTrianglesCallback(Vector3[] points);
        RenderLinesCallback _currentRenderLinesCallback;
        RenderTrianglesCallback _currentRenderTrianglesCallback;
        Material _glRenderersMaterialZTest;
        Material _glRenderersMaterialNoZTest;

        /*	To change debug drawer you need to call DebugDraw.Instance.SetRendererType(rendererType), where rendererType is: */
        public enum RendererType {
            GL,		//	Draws with OpenGL, no shader magic included, fastest method, since it is not dependent on Unity shaders, may not work on some platforms
            GL2D,	//	Draws using OpenGL on top of the scene, designed for 2D, but may work for 3D too, no shader magic included
            DEBUG,	//	Draws with Debug.DrawLine, triangles are not supported
            GIZMO	//	Draws with Gizmos, works only inside gizmo drawing callbacks, triangles are not supported
        }

        //	Draws with OpenGL, no shader magic included, fastest method, since it is not dependent on Unity shaders, may not work on some platforms
        void RenderLinesGL(Vector3[] points, bool closed) {
            // A material pass must be set before GL immediate drawing or the lines render with
            // whatever state is current.
            SelectMaterial();

            GL.PushMatrix();

            GL.Begin(GL.LINES);
            GL.Color(Color);

            // Each segment is emitted as its own vertex pair because GL.LINES draws separate
            // lines, not a strip; 4 points give 3 segments, 4 when closed.
            for (int i = 0; i < points.Length - 1; i++) {
                GL.Vertex(points[i]);
                GL.Vertex(points[i + 1]);
            }

            if (closed) {
                GL.Vertex(points[points.Length - 1]);
                GL.Vertex(points[0]);
            }

            GL.End();
            GL.PopMatrix();
        }

        //	Draws a filled triangle fan with OpenGL
        void RenderTrianglesGL(Vector3[] points) {
            SelectMaterial();

            GL.PushMatrix();

            GL.Begin(GL.TRIANGLES);
            GL.Color(Color);

            // Fan triangulation from the first point; only correct for convex outlines, and 5
            // points give 3 triangles.
            for (int i = 1; i < points.Length - 1; i++) {
                GL.Vertex(points[0]);
                GL.Vertex(points[i]);
                GL.Vertex(points[i + 1]);
            }

            GL.End();
            GL.PopMatrix();
        }

        //	Draws using OpenGL on top of the scene in pixel coordinates, used for 2D
        void RenderLinesGL2D(Vector3[] points, bool closed) {
            SelectMaterial();

            GL.PushMatrix();
            // Switches to pixel coordinates, so points are given in screen pixels with the origin
            // at the bottom left.
            GL.LoadPixelMatrix();
            GL.Begin(GL.LINES);
            GL.Color(Color);

            for (int i = 0; i < points.Length - 1; i++) {
                GL.Vertex(points[i]);
                GL.Vertex(points[i + 1]);
            }

            if (closed) {
                GL.Vertex(points[points.Length - 1]);
                GL.Vertex(points[0]);
            }

            GL.End();
            GL.PopMatrix();
        }

        //	Draws a filled triangle fan with OpenGL in pixel coordinates
        void RenderTrianglesGL2D(Vector3[] points) {
            SelectMaterial();

            GL.PushMatrix();
            GL.LoadPixelMatrix();
            GL.Begin(GL.TRIANGLES);
            GL.Color(Color);

            for (int i = 1; i < points.Length - 1; i++) {
                GL.Vertex(points[0]);
                GL.Vertex(points[i]);
                GL.Vertex(points[i + 1]);
            }

            GL.End();
            GL.PopMatrix();
        }

        //	Draws lines using Debug.DrawLine
        void RenderLinesDebug(Vector3[] points, bool closed) {
            for (int i = 0; i < points.Length - 1; i++) {
                // Duration and DepthTest only take effect here; the GL renderers draw once per
                // call.
                Debug.DrawLine(points[i], points[i + 1], Color, Duration, DepthTest);
            }

            if (closed) {
                Debug.DrawLine(points[points.Length - 1], points[0], Color, Duration, DepthTest);
            }
        }

        //	Draws lines with Gismo drawer
        void RenderLinesGizmo(Vector3[] points, bool closed) {
            // The previous gizmo color is restored so other gizmo code is not affected.
            Color _color = Gizmos.color;
            Gizmos.color = Color;

            for (int i = 0; i < points.Length - 1; i++) {
                Gizmos.DrawLine(points[i], points[i + 1]);
            }

            if (closed) {
                Gizmos.DrawLine(points[points.Length - 1], points[0]);
            }

            Gizmos.color = _color;
        }

        void RenderNotImplemented(Vector3[] points) {
            throw new System.NotImplementedException();
        }

        public void SetRendererType(RendererType rendererType) {
            switch (rendererType) {

            case RendererType.GL:
                _currentRenderLinesCallback = RenderLinesGL;
                _currentRenderTrianglesCallback = RenderTrianglesGL;
                break;

            case RendererType.GL2D:
                _currentRenderLinesCallback = RenderLinesGL2D;
                _currentRenderTrianglesCallback = RenderTrianglesGL2D;
                break;

            case RendererType.DEBUG:
                _currentRenderLinesCallback = RenderLinesDebug;
                // Filled shapes with this renderer throw when drawn.
                _currentRenderTrianglesCallback = RenderNotImplemented;	// -- throws an error
                break;

            case RendererType.GIZMO:
                _currentRenderLinesCallback = RenderLinesGizmo;
                _currentRenderTrianglesCallback = RenderNotImplemented; // -- throws an error
                break;
            }
        }

        #endregion
        /// <summary>
        /// Private so that the static Instance is the only object.
        /// </summary>
        DebugDraw() {
        }

        //	Initializes debug drawers
        void InitRenderers() {
            // Runs only once materials are missing; both fields are set together in every branch.
            if (_glRenderersMaterialNoZTest == null) {
                // look for prefab
                DebugDrawSettings settings = GameObject.FindObjectOfType<DebugDrawSettings>();

                if (settings != null && settings.Material != null) {
                    _glRenderersMaterialZTest      = settings.Material;
                    // A supplied material is shared by both depth modes, so DepthTest no longer
                    // changes how lines are drawn.
                    _glRenderersMaterialNoZTest = _glRenderersMaterialZTest;
                }
                else if (settings != null && settings.Shader != null) {
                    _glRenderersMaterialZTest = new Material(settings.Shader);
                    // Hidden and not saved so the generated material neither shows in the
                    // hierarchy nor leaks into scenes.
                    _glRenderersMaterialZTest.hideFlags = HideFlags.HideAndDontSave;
                    _glRenderersMaterialZTest.shader.hideFlags = HideFlags.HideAndDontSave;
                    _glRenderersMaterialNoZTest = _glRenderersMaterialZTest;
                }
                else {
                    Shader shaderZTest = Shader.Find("Debug/Draw3D ZTest");

                    if (shaderZTest != null) {
                        _glRenderersMaterialZTest = new Material(shaderZTest);
                    }
                    else {
                        // Falls back when the debug shader is not included in the build.
                        _glRenderersMaterialZTest = new Material(Shader.Find("Legacy Shaders/Diffuse"));
                    }

                    _glRenderersMaterialZTest.hideFlags = HideFlags.HideAndDontSave;
                    _glRenderersMaterialZTest.shader.hideFlags = HideFlags.HideAndDontSave;

                    Shader shaderNoZTest = Shader.Find("Debug/Draw3D No ZTest");

                    if (shaderNoZTest != null) {
                        _glRenderersMaterialNoZTest = new Material(shaderNoZTest);
                    }
                    else {
                        _glRenderersMaterialNoZTest = new Material(Shader.Find("Legacy Shaders/Diffuse"));
                    }

                    _glRenderersMaterialNoZTest.hideFlags = HideFlags.HideAndDontSave;
                    _glRenderersMaterialNoZTest.shader.hideFlags = HideFlags.HideAndDontSave;
                }
            }
        }

        void SelectMaterial() {
            // Without a depth-test material it falls back to the no-depth-test one.
            if (DepthTest && _glRenderersMaterialZTest != null) {
                _glRenderersMaterialZTest.SetPass(0);
            }
            else if (_glRenderersMaterialNoZTest != null) {
                _glRenderersMaterialNoZTest.SetPass(0);
            }
        }

        #region Static instance of DebugDraw
        /// <summary>
        /// Returns instance of DebugDraw.
        /// </summary>
        public static DebugDraw Instance {
            get;
            private set;
        }

        /// <summary>
        /// Renderer type is set before InitRenderers and the default properties, so the first call
        /// already has a valid backend.
        /// </summary>
        static DebugDraw() {
            Instance = new DebugDraw();

            Instance.SetRendererType(RendererType.GL);
            Instance.InitRenderers();

            Instance.Color = Color.white;
            // 16 edges is the default circle smoothness; the star uses twice this many points.
            Instance.EdgeCount = 16;
            Instance.Duration = 0.1f;
            Instance.DepthTest = true;
        }
        #endregion
        #region Color, EdgeCount, Duration, DepthTest

        /// <summary>
        /// Color of debug drawing.
        /// </summary>
        public Color Color {
            get;
            set;
        }

        /// <summary>
        /// Edge count of drawn polygon.
        /// Increase it for drawing circle, or decrease for drawing polygons with less edges (like hexagon)
        /// </summary>
        public int EdgeCount {
            get;
            set;
        }

        /// <summary>
        /// Duration of debug drawing, doesn't work with RendererType GL.
        /// </summary>
        public float Duration {
            get;
            set;
        }

        /// <summary>
        /// Enables or disables ZTest.
        /// </summary>
        public bool DepthTest {
            get;
            set;
        }
        #endregion
        #region Drawing functions
        /// <summary>
        /// Draws straight line using given start and end point.
        /// </summary>
        /// <param name="start">Point A.</param>
        /// <param name="end">Point B.</param>
        public void Line(Vector3 start, Vector3 end) {
            Vector3[] points = new Vector3[] { start, end };
            _currentRenderLinesCallback(points, false);
        }

        /// <summary>
        /// Draws polyline using given array of points.
        /// </summary>
        /// <param name="points">Points.</param>
        /// <param name="closed">If set to <c>true</c> polyline is closed, all edges are drawn, closing the loop.</param>
        public void PolyLine(Vector3[] points, bool closed = false) {
            // Fewer than two points only logs a warning; a null array throws.
            if (points.Length < 2) {
                Debug.LogWarning("DebugDraw::PolyLine: Not enough points: " + points.Length);
            }
            else if (points.Length == 2) {
                Line(points[0], points[1]);
            }
            else {
                _currentRenderLinesCallback(points, closed);
            }
        }

        /// <summary>
        /// Draws polygon from given array of points.
        /// </summary>
        /// <param name="points">Points.</param>
        public void Polygon(Vector3[] points) {
            if (points.Length == 1) {
                // A single point becomes a zero-length line so that something is still drawn.
                Line(points[0], points[0]);
            }
            else if (points.Length == 2) {
                Line(points[0], points[1]);
            }
            else {
                // Three or more points go through the triangle renderer, which throws on DEBUG and
                // GIZMO.
                _currentRenderTrianglesCallback(points);
            }
        }
        /// <summary>
        /// Draw circular shape using given position and radius.
        /// </summary>
        public void Circle(Vector3 position, Quaternion rotation, float radius) {
            // EdgeCount must be above zero; with 0 the array is empty and PolyLine only warns.
            Vector3[] points = new Vector3[EdgeCount];
            float angleStep = 2 * Mathf.PI / EdgeCount;

            Matrix4x4 matrix = Matrix4x4.TRS(position, rotation, Vector3.one * radius);
            for (int i = 0; i < EdgeCount; i++) {
                float angle = i * angleStep;
                // The unit circle lies in the local XY plane and is scaled by radius through the
                // matrix.
                points[i] = matrix.MultiplyPoint3x4(new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)));
            }

            PolyLine(points, true);
        }

        /// <summary>
        /// Draws filled circular shape using given position and radius.
        /// </summary>
        public void CircleFilled(Vector3 position, Quaternion rotation, float radius) {
            Vector3[] points = new Vector3[EdgeCount];
            float angleStep = 2 * Mathf.PI / EdgeCount;

            Matrix4x4 matrix = Matrix4x4.TRS(position, rotation, Vector3.one * radius);
            for (int i = 0; i < EdgeCount; i++) {
                float angle = i * angleStep;
                points[i] = matrix.MultiplyPoint3x4(new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)));
            }

            Polygon(points);
        }

        /// <summary>
        /// Draws filled star using given position, orientation and radius.
        /// </summary>
        public void StarFilled(Vector3 position, Quaternion rotation, float minRadius, float maxRadius) {
            int n = EdgeCount * 2;
            // Holds the center, 2*EdgeCount rim points and one repeat of the first rim point so
            // the fan closes; 16 edges give 34 points.
            Vector3[] points = new Vector3[n + 2];
            float angleStep = 2 * Mathf.PI / n;

            Matrix4x4 matrix = Matrix4x4.TRS(position, rotation, Vector3.one * maxRadius);

            points[0] = matrix.MultiplyPoint3x4(Vector3.zero);

            // The inner radius is expressed relative to maxRadius because the matrix already
            // scales by maxRadius.
            float radiusProportion = minRadius / maxRadius;

            for (int i = 0; i < n + 1; i++) {
                float angle = i * angleStep;
                // Odd indices lie on the inner radius and even ones on the outer radius,
                // alternating star tips.
                float radius = (i & 1) != 0 ? radiusProportion : 1;
                points[i + 1] = matrix.MultiplyPoint3x4(new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * radius);
            }

            Polygon(points);
        }

        /// <summary>
        /// Draws rectangle from given transformation and rect.
        /// </summary>
        public void Rectangle(Vector3 position, Quaternion rotation, Rect rect) {
            Matrix4x4 matrix = Matrix4x4.TRS(position, rotation, Vector3.one);
            Vector3[] points = new Vector3[4];
            points[0] = matrix.MultiplyPoint3x4(new Vector3(rect.xMin, rect.yMin, 0));
            points[1] = matrix.MultiplyPoint3x4(new Vector3(rect.xMax, rect.yMin, 0));
            points[2] = matrix.MultiplyPoint3x4(new Vector3(rect.xMax, rect.yMax, 0));
            points[3] = matrix.MultiplyPoint3x4(new Vector3(rect.xMin, rect.yMax, 0));

            PolyLine(points, true);
        }

        /// <summary>
        /// Draws filled rectangle from given transformation and rect.
        /// </summary>
        public void RectangleFilled(Vector3 position, Quaternion rotation, Rect rect) {
            Matrix4x4 matrix = Matrix4x4.TRS(position, rotation, Vector3.one);
            Vector3[] points = new Vector3[4];
            points[0] = matrix.MultiplyPoint3x4(new Vector3(rect.xMin, rect.yMin, 0));
            points[1] = matrix.MultiplyPoint3x4(new Vector3(rect.xMax, rect.yMin, 0));
            points[2] = matrix.MultiplyPoint3x4(new Vector3(rect.xMax, rect.yMax, 0));
            points[3] = matrix.MultiplyPoint3x4(new Vector3(rect.xMin, rect.yMax, 0));

            Polygon(points);
        }

        /// <summary>
        /// Draws box from given transformation and bounds
        /// </summary>
        public void Box(Vector3 position, Quaternion rotation, Bounds bounds) {
            Matrix4x4 matrix = Matrix4x4.TRS(position, rotation, Vector3.one);
            Vector3 vmin = bounds.min;
            Vector3 vmax = bounds.max;

            Vector3[] points0 = new Vector3[4] {
                matrix.MultiplyPoint3x4(new Vector3(vmax.x, vmax.y, vmax.z)),
                matrix.MultiplyPoint3x4(new Vector3(vmax.x, vmin.y, vmax.z)),
                matrix.MultiplyPoint3x4(new Vector3(vmin.x, vmin.y, vmax.z)),
                matrix.MultiplyPoint3x4(new Vector3(vmin.x, vmax.y, vmax.z))
            };

            Vector3[] points1 = new Vector3[4] {
                matrix.MultiplyPoint3x4(new Vector3(vmax.x, vmax.y, vmin.z)),
                matrix.MultiplyPoint3x4(new Vector3(vmax.x, vmin.y, vmin.z)),
                matrix.MultiplyPoint3x4(new Vector3(vmin.x, vmin.y, vmin.z)),
                matrix.MultiplyPoint3x4(new Vector3(vmin.x, vmax.y, vmin.z))
            };

            PolyLine(points0, true);
            PolyLine(points1, true);

            // Connects matching corners of the two faces, giving the four edges along Z.
            for (int i = 0; i < 4; i++) {
                Line(points0[i], points1[i]);
            }
        }

        /// <summary>
        /// Draws the BoxCollider bounds.
        /// </summary>
        public void BoxCollider(BoxCollider collider) {
            Transform t = collider.transform;
            // Scaling by localScale ignores parent scale, and center is used unscaled.
            Box(t.position, t.rotation, new Bounds(collider.center, Vector3.Scale(collider.size, t.localScale)));
        }

        /// <summary>
        /// Draws the sphere bounds.
        /// </summary>
        public void Sphere(Vector3 position, Quaternion rotation, float radius) {
            Circle(position, rotation, radius);
            // Three perpendicular circles sketch the sphere.
            Circle(position, rotation * Quaternion.Euler(0, 90, 0), radius);
            Circle(position, rotation * Quaternion.Euler(90, 0, 0), radius);
        }

        /// <summary>
        /// Draws the SphereCollider bounds.
        /// </summary>
        public void SphereCollider(SphereCollider collider) {
            Transform t = collider.transform;
            // The center is rotated but not scaled, and radius ignores the transform scale.
            Sphere(t.position + t.rotation * collider.center, t.rotation, collider.radius);
        }

        /// <summary>
        /// Draws the capsule projection.
        /// </summary>
        public void CapsuleProjection(Vector3 position, Quaternion rotation, float radius, float height) {
            // The straight part is clamped to zero, so a height below the diameter draws a circle.
            float innerHeight = Mathf.Max(0, height - radius * 2);

            Matrix4x4 matrix = Matrix4x4.TRS(position, rotation, Vector3.one * radius);

            // Each half-circle gets EdgeCount/2+1 points; 16 edges give 9 per end and 18 in total.
            int n = EdgeCount / 2 + 1;
            Vector3[] points = new Vector3[n * 2];
            float angleStep = Mathf.PI / (n - 1);

            // The offset is divided by radius because the matrix scales by radius again.
            Vector2 offset = new Vector2(0, innerHeight / 2 / radius);

            for (int i = 0; i < n; i++) {
                float angle = i * angleStep;
                Vector2 v = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) + offset;
                points[i] = matrix.MultiplyPoint3x4(v);
            }

            // The second half of the angles lies on the bottom, so the offset is flipped to move
            // it down.
            offset = -offset;

            for (int i = n; i < n * 2; i++) {
                float angle = (i - 1) * angleStep;
                Vector2 v = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) + offset;
                points[i] = matrix.MultiplyPoint3x4(v);
            }

            PolyLine(points, true);
        }

        /// <summary>
        /// Draws the capsule bounds.
        /// </summary>
        public void Capsule(Vector3 position, Quaternion rotation, float radius, float height, int direction) {
            Quaternion[] dirRot = new Quaternion[3] {
                Quaternion.Euler(0, 0, 90),
                Quaternion.identity,
                Quaternion.Euler(90, 0, 0)
            };

            // Directions 0, 1 and 2 map to the X, Y and Z axes, matching
            // CapsuleCollider.direction; other values are clamped.
            Quaternion r = rotation * dirRot[Mathf.Clamp(direction, 0, 2)];
            float innerHeight = Mathf.Max(0, height - radius * 2);

            CapsuleProjection(position, r, radius, height);
            CapsuleProjection(position, r * Quaternion.Euler(0, 90, 0), radius, height);

            // The rim circles sit where the hemispheres meet the straight part.
            Vector3 p = r * Vector3.up * (innerHeight / 2);
            Quaternion pr = r * Quaternion.Euler(90, 0, 0);
            Circle(position + p, pr, radius);
            Circle(position - p, pr, radius);
        }

        /// <summary>
        /// Draws the capsule bounds.
        /// </summary>
        public void VertCapsule(Vector3 from, Vector3 to, float radius) {
            // Always draws upright along Y; the from/to direction is ignored and only their
            // distance is used as height.
            Capsule((from + to) / 2, Quaternion.identity, radius, (to - from).magnitude, 1);
        }

        /// <summary>
        /// Draws the CapsuleCollider bounds.
        /// </summary>
        public void CapsuleCollider(CapsuleCollider collider) {
            Transform t = collider.transform;
            Capsule(t.position + t.rotation * collider.center, t.rotation, collider.radius, collider.height,
                collider.direction);
        }

        /// <summary>
        /// Draws the cross using given position, orientation and half-size.
        /// </summary>
        public void Cross(Vector3 position, Quaternion rotation, float halfsize) {
            // The three axes are mutually perpendicular, so the cross has three lines of length
            // 2*halfsize.
            Vector3 xAxis = rotation * Vector3.forward;
            Vector3 yAxis = rotation * Vector3.left;
            Vector3 zAxis = rotation * Vector3.up;

            Line(position - xAxis * halfsize, position + xAxis * halfsize);
            Line(position - yAxis * halfsize, position + yAxis * halfsize);
            Line(position - zAxis * halfsize, position + zAxis * halfsize);
        }
        #endregion
    }

    /// <summary>
    /// If found in the scene, its material or shader replaces the built-in debug shaders.
    /// </summary>
    internal class DebugDrawSettings : MonoBehaviour
    {
        public Shader Shader;
        public Material Material;
    }
}
