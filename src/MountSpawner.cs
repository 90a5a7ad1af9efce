/*
 * Builds a randomized stepped mound out of sprite blocks each time the object is enabled. One of
 * three color palettes, all shifted by a shared random brightness, supplies a light fill color and
 * a dark edge color. Rows are stacked one unit apart. Each row is shifted right of the one below
 * and made narrower, and each pairs a one-unit dark edge block with a light block stretched to the
 * row width. If every planned row gets placed, the top row also gets a cap of thin columns whose
 * heights form a slope or a ridge.
 */
using UnityEngine;
using MovementEffects;
using DG.Tweening;

public class MountSpawner : MonoBehaviour
{
    public GameObject WhiteCube;
    public int randomXScale;
    private Color lightRef;
    private Color darkRef;

    private void OnEnable()
    {


        // Int Random.Range excludes its max, so the mound plans 6 to 14 rows and the base width is
        // 5 to 9.
        int randRow = Random.Range(6, 15);
        randomXScale = Random.Range(5, 10);
        float accumulate = 0;
        float accumulateRow = 0;
        // This value is added equally to all three channels of each palette color, so a negative
        // value darkens the palette and a positive one lightens it.
        float colorPalette = Random.Range(-0.05f, 0.2f);

        Color sand1 = new Vector4(0.45f + colorPalette, 0.72f + colorPalette, 0.72f + colorPalette, 1f);
        Color sand2 = new Vector4(0.27f + colorPalette, 0.6f + colorPalette, 0.6f + colorPalette, 1f);
        Color rock1 = new Vector4(0.89f + colorPalette, 0.63f + colorPalette, 0.46f + colorPalette, 1f);
        Color rock2 = new Vector4(0.65f + colorPalette, 0.41f + colorPalette, 0.2f + colorPalette, 1f);
        Color ice1 = new Vector4(0.61f + colorPalette, 0.69f + colorPalette, 0.79f + colorPalette, 1f);
        Color ice2 = new Vector4(0.53f + colorPalette, 0.6f + colorPalette, 0.69f + colorPalette, 1f);

        // This yields 1, 2 or 3, so exactly one of the three branches below sets both colors.
        int randomPalette = Random.Range(1, 4);

        if (randomPalette==1)
        {
            lightRef = sand1;
            darkRef = sand2;
        }
        if (randomPalette == 2)
        {
            lightRef = rock1;
            darkRef = rock2;
        }
        if (randomPalette == 3)
        {
            lightRef = ice1;
            darkRef = ice2;
        }

        for (int i = 0; i < randRow; i++)
        {

            float randRowWidth = randomXScale - (i * 0.1f);

            


            // accumulate only grows, so once a row is shifted right, every row above keeps that
            // shift and may add to it; the same amount also narrows the row.
            if (Random.Range(1, 4) == 1) //Startpoint Offset
            {
                accumulate += Random.Range(0f, 1f);
            }

            if (Random.Range(1, 5) == 1) //Widthpoint Offset
            {
                accumulateRow += Random.Range(0, 1f);
            }

            
            // Example: with base 7 on row 3, accumulate 0.4 and accumulateRow 0.5 give 7 - 0.3 -
            // 0.9 = 5.8.
            randRowWidth -= accumulate + accumulateRow;

            // Stopping here skips the remaining rows and also the cap, which is built only on the
            // last planned row.
            if (randRowWidth<2)
            {
                break;
            }


            // A dark edge block one unit wide sits at the row's left. Subtracting Vector3.back
            // moves it 0.01 along +z, a different depth from the light blocks.
            var spriteRef = WhiteCube.Spawn(gameObject.transform.position + Vector3.up * (i * 1f) + Vector3.right * (i * 0.05f + accumulate) - Vector3.back * 0.01f, Quaternion.Euler(0, 0, 0));
            spriteRef.transform.localScale = new Vector3(1f, 1, 1);
            spriteRef.GetComponent<SpriteRenderer>().color = darkRef;
            spriteRef.transform.parent = transform;

            var mainRow = WhiteCube.Spawn(gameObject.transform.position + Vector3.up * (i * 1f) + Vector3.right * (i * 0.05f + accumulate + 1), Quaternion.Euler(0, 0, 0));
            mainRow.transform.localScale = new Vector3(randRowWidth, 1, 1);
            mainRow.GetComponent<SpriteRenderer>().color = lightRef;
            mainRow.transform.parent = transform;

            randRowWidth= mainRow.transform.localScale.x;

            // The cap is built on the top row as widthSize narrow columns placed one unit above
            // it.
            if (i==randRow-1)
            {
                // For a row 3.5 wide, floor(4.55) gives 4 columns, each (3.5 - 0.07) / 4 wide.
                int widthSize = Mathf.FloorToInt(randRowWidth*1.3f);
                float cubeWidth;
                float extraHeight = 0;
                float subStract = 0.07f;
                // The peak column is widthSize divided by 2 or 3, plus -2 to 1; with 4 columns it
                // lands between 0 and 3.
                int firstSlope = widthSize / Random.Range(2, 4) + Random.Range(-2, 2);
                // Shapes 1 and 2 both rise until firstSlope and fall after it, 3 rises throughout
                // and 4 falls throughout, by 0.07 per column.
                int slopeShape = Random.Range(1, 5);

                for (int j = 0; j < widthSize; j++)
                {
                    cubeWidth = randRowWidth - subStract;

                    if (slopeShape == 1 || slopeShape == 2)
                    {
                        if (j >= firstSlope)
                            extraHeight -= subStract;
                        else
                            extraHeight += subStract;
                    }

                    if (slopeShape == 3)
                    {
                        extraHeight += subStract;
                    }

                    if (slopeShape == 4)
                    {
                        extraHeight -= subStract;
                    }

                    


                    var spriteOther = WhiteCube.Spawn(
                    gameObject.transform.position + Vector3.up * (i * 1f + 1) +
                    Vector3.right * ((i + 1) * 0.05f + accumulate + 1 + (j * (cubeWidth/ widthSize))),
                    Quaternion.Euler(0, 0, 0));
                    
                    
                    // Column height is 1 plus the running change; with shape 4, the fifth column
                    // is 1 - 0.35 = 0.65 tall.
                    spriteOther.transform.localScale = new Vector3(cubeWidth / widthSize, 1 + extraHeight, 1);
                    spriteOther.GetComponent<SpriteRenderer>().color = lightRef;
                    spriteOther.transform.parent = transform;

                    // Dark side blocks go under the first column and under every rising column,
                    // edging the lit slope; falling columns get none.
                    if (j == 0 || (((slopeShape == 1 || slopeShape == 2) && j <= firstSlope) || slopeShape == 3))
                    {
                        var spriteSlope = WhiteCube.Spawn(
                        gameObject.transform.position + Vector3.up * (i * 1f + 1) +
                        Vector3.right * ((i + 1) * 0.05f + accumulate + (j * (cubeWidth / widthSize))) - Vector3.back * 0.01f,
                        Quaternion.Euler(0, 0, 0));

                        // The side block sits one unit left of its column, since its x has no +1.
                        // It is 0.3 wider than the column and has the same height.
                        spriteSlope.transform.localScale = new Vector3(cubeWidth / widthSize + 0.3f, 1 + extraHeight, 1);
                        spriteSlope.GetComponent<SpriteRenderer>().color = darkRef;
                        spriteSlope.transform.parent = transform;
                    }

                }
            }


            
        }        
    }
}
