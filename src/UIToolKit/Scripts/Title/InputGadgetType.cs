//入力機器の種類
public enum InputGadgetType
{
    Keyboard,
    Controller,
}
