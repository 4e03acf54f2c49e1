namespace GameLogic.Cheat
{
}
