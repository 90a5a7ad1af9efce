/*
 * Builds a randomized stepped tower from copies of one sprite prefab, all inside Start, so the
 * layout is set once when the object starts. Each floor gets a unit block and a wider slab that
 * narrows and shifts right as floors rise. Most middle floors also begin a run of overlay floors
 * drawn in front, carrying thin ledges or vertical pillars. A pillar's height also counts down how
 * many later floors draw their ledge raised by that amount. Every piece is parented to this
 * object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using EZ_Pooling;
public class TowerSpawner : MonoBehaviour
{
    /// <summary>
    /// Prefab cloned for every piece through the EZ_Pooling Spawn extension; it needs a
    /// SpriteRenderer because each copy is recolored.
    /// </summary>
    public GameObject WhiteCube;
    // Start is called before the first frame update
    float i, j;
    void Start()
    {

        // Integer Random.Range excludes its maximum, so level is 5 to 11 floors and size, the base
        // slab width, is 4 to 11.
        int level = UnityEngine.Random.Range(5, 12);
        int size = UnityEngine.Random.Range(4, 12);
        Color c1 = new Vector4(0.6f, 0.73f, 0.8f, 1);
        Color c2 = new Vector4(0.47f, 0.53f, 0.67f, 1);
        Color c3 = new Vector4(0.67f, 1, 1, 1);
        Color c4 = new Vector4(.4f, .8f, .8f, 1);
        for (int l = 0; l < level; l++)
        {

            // Floor l sits l units up and 0.05*l right, which gives the tower a slight lean; the
            // slab starts one unit right of the block.
            var temW = WhiteCube.Spawn(gameObject.transform.position + Vector3.up * (l * 1f) + Vector3.right * (l * 0.05f), Quaternion.Euler(0, 0, 0));
            temW.transform.localScale = new Vector3(1, 1, 1);
            temW.GetComponent<SpriteRenderer>().color = c2;
            temW.transform.parent = gameObject.transform;
            var temB = WhiteCube.Spawn(gameObject.transform.position + Vector3.up * (l * 1f) + Vector3.right * (l * 0.05f + 1), Quaternion.Euler(0, 0, 0));
            // Slab width shrinks by 0.1 per floor, e.g. size 8 at floor 3 gives 7.7.
            temB.transform.localScale = new Vector3(size - l * 0.1f, 1, 1);
            temB.GetComponent<SpriteRenderer>().color = c1;
            temB.transform.parent = gameObject.transform;
            // Range(1,10) yields 1 to 9, so this passes 8 times in 9; the first and last floors
            // never start a run.
            if (UnityEngine.Random.Range(1, 10) > 1 && l != (level - 1) && l != 0)
            {
                // The inner Range gives 1 to 4, so length is at most level - 2.
                int length = UnityEngine.Random.Range(1, level - UnityEngine.Random.Range(1, 5));
                float step = 0;
                int selection = 0;
                for (int n = 0; n < length; n++)
                {
                    // This test does not depend on n, so a run that would reach the top floor is
                    // dropped as a whole.
                    if (l + length - 1 >= level - 1)
                    {
                        break;
                    }
                    {
                        // Overlay pieces use z offsets of -0.1 to -0.3 so they layer in front of
                        // the base floor and of each other.
                        var temW2 = WhiteCube.Spawn(gameObject.transform.position + Vector3.up * (l * 1f + n) + Vector3.right * ((l + n) * 0.05f) + Vector3.back * 0.1f, Quaternion.Euler(0, 0, 0));
                        temW2.transform.localScale = new Vector3(1, 1, 1);
                        temW2.GetComponent<SpriteRenderer>().color = c4;
                        temW2.transform.parent = gameObject.transform;
                        var temB2 = WhiteCube.Spawn(gameObject.transform.position + Vector3.up * (l * 1f + n) + Vector3.right * ((l + n) * 0.05f + 1) + Vector3.back * 0.1f, Quaternion.Euler(0, 0, 0));
                        temB2.transform.localScale = new Vector3(size - (l + n) * 0.1f, 1, 1);
                        temB2.GetComponent<SpriteRenderer>().color = c3;
                        temB2.transform.parent = gameObject.transform;

                        float height = UnityEngine.Random.Range(0.35f, 0.8f);
                        // A ledge is drawn at this floor only while no pillar countdown is
                        // running.
                        if (UnityEngine.Random.Range(1, 10) > 1 && selection == 0)
                        {
                            var temW3 = WhiteCube.Spawn(gameObject.transform.position + Vector3.up * (l * 1f + n) + Vector3.right * ((l + n) * 0.05f) + Vector3.back * 0.3f, Quaternion.Euler(0, 0, 0));
                            temW3.transform.localScale = new Vector3(1, height, 1);
                            temW3.GetComponent<SpriteRenderer>().color = c2;
                            temW3.transform.parent = gameObject.transform;
                            var temB3 = WhiteCube.Spawn(gameObject.transform.position + Vector3.up * (l * 1f + n) + Vector3.right * ((l + n) * 0.05f + 1) + Vector3.back * 0.2f, Quaternion.Euler(0, 0, 0));
                            temB3.transform.localScale = new Vector3(size - (l + n) * 0.1f, height, 1);
                            temB3.GetComponent<SpriteRenderer>().color = c1;
                            temB3.transform.parent = gameObject.transform;
                            if (UnityEngine.Random.Range(1, 10) > 1)
                            {
                                // maxStep is the slab width less one, the furthest pillar offset;
                                // the first pillar lands at a random offset from 2.
                                float maxStep = size - (l + n) * 0.1f - 1;
                                float currStep = UnityEngine.Random.Range(2, maxStep);
                                // selection doubles as a countdown of floors to skip ledges on and
                                // as the pillar height; it drops by one after each floor and stops
                                // at zero, where ledges resume.
                                selection = UnityEngine.Random.Range(1, length - n);
                                // The loop bound is drawn again on each pass, so the pillar count
                                // varies; size/2 is integer division, 2 to 5 for sizes 4 to 11.
                                for (int g = 0; g < UnityEngine.Random.Range(1, Math.Abs(size / 2)); g++)
                                {
                                    var pillar = WhiteCube.Spawn(gameObject.transform.position + Vector3.up * (l * 1f + n) + Vector3.right * ((l + n) * 0.05f + 1 + currStep) + Vector3.back * 0.3f, Quaternion.Euler(0, 0, 0));
                                    pillar.transform.localScale = new Vector3(UnityEngine.Random.Range(0.25f, 1), selection, 1);
                                    pillar.GetComponent<SpriteRenderer>().color = c1;
                                    pillar.transform.parent = gameObject.transform;
                                    // Mirroring currStep alternates pillars between two spots,
                                    // e.g. with maxStep 6.7 and a start of 2.5 they fall at 2.5,
                                    // 4.2, 2.5.
                                    currStep = maxStep - currStep;
                                }

                            }

                        }
                        else
                        {

                            // The ledge is shifted up by selection floors, which is zero unless a
                            // pillar countdown is running.
                            var temW4 = WhiteCube.Spawn(gameObject.transform.position + Vector3.up * (l * 1f + n + selection) + Vector3.right * ((l + n + selection) * 0.05f) + Vector3.back * 0.3f, Quaternion.Euler(0, 0, 0));
                            temW4.transform.localScale = new Vector3(1, height, 1);
                            temW4.GetComponent<SpriteRenderer>().color = c2;
                            temW4.transform.parent = gameObject.transform;
                            var temB4 = WhiteCube.Spawn(gameObject.transform.position + Vector3.up * (l * 1f + n + selection) + Vector3.right * ((l + n + selection) * 0.05f + 1) + Vector3.back * 0.2f, Quaternion.Euler(0, 0, 0));
                            temB4.transform.localScale = new Vector3(size - (l + n + selection) * 0.1f, height, 1);
                            temB4.GetComponent<SpriteRenderer>().color = c1;
                            temB4.transform.parent = gameObject.transform;
                            step += 1;
                        }
                        selection = Math.Max(selection - 1, 0);
                    }

                }

                // Together with the loop's l++, this resumes the outer loop at floor l + length,
                // past the run.
                l += length - 1;

            }

        }

    }



}
