/*
 * Enumerations with explicit integer values naming the guess and wheel phases, round outcomes and
 * a two-way direction.
 */
using UnityEngine;
using UnityEngine;

public enum GuessState { 
 ChooseStart = 0,
 Choosing = 1,
 Choosed = 2,
 Refreshing = 3
}

public enum BigWheelState
{
    Wheelstart = 0,
    Wheeling = 1,
    Wheelend = 2,
    Refreshing =3
}

public enum GuessResult { 
 Win = 0,
 Lose = 1,
 BigWin=2 
}

public enum FivestarsDir { 
 Horizontally=0,
 Vertically =1
}
