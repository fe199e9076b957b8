public class InitialVariables
{
    // DEBUG AND BALANCE VARIABLES
    // START
    public static int _fieldColumns; // количество колонок (2-15)
	public static int _fieldRows; // количество рядов (2-15)
    
    public static float _speedInitial; // начальная скорость (0.1-3)
    public static int _speedIncreaseStart; // старт увеличения скорости (10-100)
    public static int _speedIncreseSteps; // сколько вырубленных рядов обеспечивают увеличение скорости (1-10)
    public static float _speedMax; // максимальная скорость (0.01f-0,1f)
    public static float _speedAdditionValue; // значение увеличения скорости 
    // END ***************************
}
