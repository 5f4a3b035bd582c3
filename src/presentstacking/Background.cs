/*
 * Builds a vertical colour-gradient strip mesh from the serialized control points and keeps this
 * object following the catcher's height. Awake finds a Catcher in the scene when none is assigned,
 * records the vertical gap to it, and can build the mesh at once. GenerateMesh also overwrites
 * height, which Update then uses as the lowest y the object may take.
 */
using UnityEngine;

namespace com.galdeno.santaquest.presentstacking
{
    public sealed class Background : MonoBehaviour
    {
        [System.Serializable]
        public struct ControlPoint
        {
            public float t;
            public Color color;
        }

        [SerializeField]
        private float yPadding = 10.5f;
        [SerializeField]
        private float height = 80f;
        [SerializeField]
        private Transform catcherTransform;
        [SerializeField]
        private bool generateMeshOnAwake;
        [SerializeField]
        private ControlPoint[] controlPoints;

        private Transform _transform;
        private float yOffsetFromCatcher;

        void Awake()
        {
            _transform = transform;

            if (catcherTransform == null)
                catcherTransform = ((Catcher)(FindObjectOfType(typeof(Catcher)))).transform;
            yOffsetFromCatcher = _transform.position.y - catcherTransform.position.y;

            if (generateMeshOnAwake)
                GenerateMesh();
        }

        void GenerateMesh()
        {
            int count = controlPoints.Length;
            // Needs at least one control point or this index throws; with exactly one, no
            // triangles are made. Example: a last t of 8 with local y scale 10 gives height 80.
            height = controlPoints[count - 1].t * _transform.localScale.y;
            int vertexCount = 2 * count;
            Vector3[] vertices = new Vector3[vertexCount];
            Color[] colors = new Color[vertexCount];
            for (int i = 0; i < vertexCount; i += 2)
            {
                // Walks the points backwards: with 3 points, i = 0, 2, 4 reads points 2, 1, 0, and
                // each pair holds a left and right vertex at x -0.5 and 0.5.
                ControlPoint cp = controlPoints[(vertexCount - i - 1) / 2];
                float t = cp.t;
                Color color = cp.color;

                vertices[i] = new Vector3(-0.5f, t);
                vertices[i + 1] = new Vector3(0.5f, t);

                colors[i] = colors[i + 1] = color;
            }

            int[] triangles = new int[(count - 1) * 6];
            for (int i = 0, j = 0; i < triangles.Length; i += 3, ++j)
            {
                // Two triangles per band; odd starts swap the last two indices so both keep the
                // same facing. With 2 points this gives 0,1,2 then 1,3,2.
                if (i % 2 == 0)
                {
                    triangles[i] = j;
                    triangles[i + 1] = j + 1;
                    triangles[i + 2] = j + 2;
                }
                else
                {
                    triangles[i] = j;
                    triangles[i + 1] = j + 2;
                    triangles[i + 2] = j + 1;
                }
            }

            Mesh mesh = new Mesh();
            mesh.vertices = vertices;
            mesh.colors = colors;
            mesh.triangles = triangles;

            MeshFilter meshFilter = gameObject.AddComponent<MeshFilter>();
            meshFilter.mesh = mesh;

            MeshRenderer meshRenderer = gameObject.AddComponent<MeshRenderer>();
            // The inline shader binds only position and vertex colour, so the strip shows the
            // control point colours blended between bands, unlit.
            meshRenderer.material = new Material("Shader \"Vertex Color Only\"{Subshader{BindChannels{Bind \"vertex\", vertex Bind \"color\", color}Pass{}}}");
            meshRenderer.castShadows = meshRenderer.receiveShadows = false;
        }
        void Update()
        {
            Vector3 position = _transform.position;
            // Follows the catcher only while above the padded floor, and is never placed below
            // -height.
            if (position.y > -height - yOffsetFromCatcher + yPadding)
            {
                position.y = Mathf.Max(-height, catcherTransform.position.y + yOffsetFromCatcher);
            }
            _transform.position = position;
        }
    }
}
