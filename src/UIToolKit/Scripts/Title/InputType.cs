//入力の種類（チュートリアル文中の名前を入力テキストに置き換える）
public enum InputType
{
    Decision,
    Cancel,
    Skill,
    Item,
    Axis,
}
