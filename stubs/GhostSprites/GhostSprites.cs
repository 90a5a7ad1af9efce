// Stand-in for the GhostSprites render effect (afterimages behind a sprite): a Behaviour whose
// enabled flag is all that is used; nothing is drawn.
using UnityEngine;

public class GhostSprites : MonoBehaviour { }
