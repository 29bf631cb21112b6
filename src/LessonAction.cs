/// <summary>
/// Nine values named by short codes.
/// </summary>
public enum LessonAction
{
    G1,G2,G3,E1,B1,B2,CU1,CO1,FA1
};
