/*
 * Track piece with left and right join anchors, an optional obstacle on an obstacle anchor, a
 * themed texture and an item zone mesh. Awake runs Init to find the anchors among its direct
 * children. Mirroring negates the x scale and swaps the two anchor references. Setting theme
 * reloads the texture on every visualisation child, and ItemZoneContains tests a world point
 * against the item zone's triangles.
 */
using UnityEngine;

public class SliceBehaviour : MonoBehaviour
{
    /* ---------------------------------------------------------------------*/
    /* Public Fields */
    public GameObject Anchor_l;
    public GameObject Anchor_r;
    public GameObject Anchor_obstacle;

    public GameObject collide;
    public GameObject visualisation;
    public GameObject item_zone;
    public ObstacleBehaviour obstacle;
    /* ---------------------------------------------------------------------*/
    /* Private Fields */
    bool mirrored_ = false;
    string theme_;

    /* ---------------------------------------------------------------------*/
    /* Public Properties */
    public bool mirrored
    {
        get { return this.mirrored_; }
        set
        {
            // Acts only on a change, so setting the same value twice does not flip the piece back.
            if (this.mirrored_ != value)
            {
                GameObject mirroredAnchor = Anchor_r;
                Anchor_r = Anchor_l;
                Anchor_l = mirroredAnchor;

                transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);

                this.mirrored_ = value;
            }
        }
    }
    

    public void Init()
    {
        // Resets to the world origin before the lookup; SnippetBehaviour later places the piece by
        // its anchor offsets.
        transform.position = new Vector3(0,0,0);

        // Only direct children are searched, by exact name; the obstacle anchor is optional and is
        // not asserted.
        for (int child = 0; child < transform.GetChildCount(); ++child)
        {
            GameObject childObject = transform.GetChild(child).gameObject;
            if (childObject.name == "Anchor_l")
            {
                this.Anchor_l = childObject;
            }
            else if (childObject.name == "Anchor_r")
            {
                this.Anchor_r = childObject;
            }
            else if (childObject.name == "Anchor_Obstacle")
            {
                this.Anchor_obstacle = childObject;
            }
        }

        Shuffle_.Assert(this.Anchor_l != null, "failed to lookup anchor in " + gameObject.name);
        Shuffle_.Assert(this.Anchor_r != null, "failed to lookup anchor in " + gameObject.name);
    }

    /* ---------------------------------------------------------------------*/
    /* Event Functions */
    
    /* Awake */
    virtual protected void Awake()
    {
        this.Init();
    }

    // Use this for initialization
    void Start()
    {
	}
	
	public string theme 
	{
		get {
			return this.theme_;
		} set {
            this.theme_ = value;

            // A city suffix is added only for the listed theme and city pairs, e.g. "wood" with
            // suffix "_LONDON" loads texture wood_LONDON, while "wood" with "_PARIS" loads plain
            // wood.
            string override_theme_suffix = string.Empty;

            LevelBehaviour level = UnityHelpers.FindObjectOfType<LevelBehaviour>();
            if (level)
            {
                if ((level.theme_city_suffix == "_LONDON" &&
                        (theme_ == "concrete" ||
                         theme_ == "wood")) ||
                    (level.theme_city_suffix ==  "_PARIS" &&
                        (theme_ == "metal" ||
                         theme_ == "stripes")) ||
                    (level.theme_city_suffix == "_NEW_YORK" &&
                        (theme_ == "metal")))
                {
                    override_theme_suffix = level.theme_city_suffix;
                }
            }

			// The stored theme is kept even when empty or null, but no texture is changed then.
			if (theme == string.Empty || theme == null)
			{
				return;
			}

            VisualisationBehaviour[] parts = GetComponentsInChildren<VisualisationBehaviour>();
			foreach (VisualisationBehaviour part in parts)
			{
				GameObject visualizationGameObject = part.GetComponent<MeshRenderer>().gameObject;
                visualizationGameObject.renderer.material.mainTexture = Resources.Load("Prefabs/Slices/Materials/" + this.theme_ + override_theme_suffix, typeof(Texture)) as Texture;
			}
		}
	}

    public void SetObstacle(GameObject obstacle)
    {
        Shuffle_.Assert(Anchor_obstacle != null, "This slice does not have an obstacle anchor");

        // The current obstacle's object is destroyed first, so the slice keeps one obstacle at a
        // time; passing null just clears it.
        if (this.obstacle != null)
        {
            Destroy(this.obstacle.gameObject);
        }
        if (obstacle)
        {
            obstacle.transform.parent = Anchor_obstacle.transform;
            obstacle.transform.localPosition = new Vector3(0f, 0.01f, 0);
            this.obstacle = obstacle.GetComponent<ObstacleBehaviour>();
        }
        else 
        {
            this.obstacle = null;
        }
    }

    private bool PointOnSameSide(Vector3 P1, Vector3 P2, Vector3 A, Vector3 B)
    {
        // The cross products of edge AB with A-to-P1 and with A-to-P2 point the same way when both
        // points lie on the same side of line AB; a zero dot product also counts, so a point on
        // the line passes.
        Vector3 cp1 = Vector3.Cross(B - A, P1 - A);
        Vector3 cp2 = Vector3.Cross(B - A, P2 - A);
        if (Vector3.Dot(cp1, cp2) >= 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private bool PointIsInTriangle(Vector3 P, Vector3 A, Vector3 B, Vector3 C)
    {
        // P is inside when, for each of the three edges, it lies on the same side as the opposite
        // vertex; points on an edge count as inside.
        if (PointOnSameSide(P, A, B, C) && PointOnSameSide(P, B, A, C) && PointOnSameSide(P, C, A, B)) {
            return true;
        }
        return false;
    }

    public bool ItemZoneContains(Vector3 P)
    {
        if (item_zone == null)
        {
            return false;
        }

        Mesh mesh = item_zone.GetComponent<MeshFilter>().mesh;
        // Mesh vertices are in the zone's local space, so the point is converted into it first.
        P = item_zone.transform.InverseTransformPoint(P);
        // Each run of three indices forms one triangle, and the first hit returns true, e.g. local
        // point (0.2, 0.2, 0) lies in triangle (0,0,0), (1,0,0), (0,1,0).
        for (int i = 0; i < mesh.triangles.Length; i += 3)
	    {
		    Vector3 p0 = mesh.vertices[mesh.triangles[i]];
            Vector3 p1 = mesh.vertices[mesh.triangles[i + 1]];
            Vector3 p2 = mesh.vertices[mesh.triangles[i + 2]];

            if (PointIsInTriangle(P, p0, p1, p2))
            {
                return true;
            }
	    }

        return false;
    }

    /* Update */
    public void Update()
    {

    }
}
