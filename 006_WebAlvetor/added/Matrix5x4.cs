[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
internal partial struct Matrix5x4
{
    public double Cell00, Cell01, Cell02, Cell03;
    public double Cell10, Cell11, Cell12, Cell13;
    public double Cell20, Cell21, Cell22, Cell23;
    public double Cell30, Cell31, Cell32, Cell33;
    public double Cell40, Cell41, Cell42, Cell43;

    public void LoadFromArray(double[] values)
    {
        Cell00 = values[0]; Cell01 = values[1]; Cell02 = values[2]; Cell03 = values[3];
        Cell10 = values[4]; Cell11 = values[5]; Cell12 = values[6]; Cell13 = values[7];
        Cell20 = values[8]; Cell21 = values[9]; Cell22 = values[10]; Cell23 = values[11];
        Cell30 = values[12]; Cell31 = values[13]; Cell32 = values[14]; Cell33 = values[15];
        Cell40 = values[16]; Cell41 = values[17]; Cell42 = values[18]; Cell43 = values[19];
    }

    public void LoadFromMatrix(double[,] values)
    {
        Cell00 = values[0, 0]; Cell01 = values[0, 1]; Cell02 = values[0, 2]; Cell03 = values[0, 3];
        Cell10 = values[1, 0]; Cell11 = values[1, 1]; Cell12 = values[1, 2]; Cell13 = values[1, 3];
        Cell20 = values[2, 0]; Cell21 = values[2, 1]; Cell22 = values[2, 2]; Cell23 = values[2, 3];
        Cell30 = values[3, 0]; Cell31 = values[3, 1]; Cell32 = values[3, 2]; Cell33 = values[3, 3];
        Cell40 = values[4, 0]; Cell41 = values[4, 1]; Cell42 = values[4, 2]; Cell43 = values[4, 3];
    }

    public void LoadFromJaggedArray(double[][] values)
    {
        Cell00 = values[0][0]; Cell01 = values[0][1]; Cell02 = values[0][2]; Cell03 = values[0][3];
        Cell10 = values[1][0]; Cell11 = values[1][1]; Cell12 = values[1][2]; Cell13 = values[1][3];
        Cell20 = values[2][0]; Cell21 = values[2][1]; Cell22 = values[2][2]; Cell23 = values[2][3];
        Cell30 = values[3][0]; Cell31 = values[3][1]; Cell32 = values[3][2]; Cell33 = values[3][3];
        Cell40 = values[4][0]; Cell41 = values[4][1]; Cell42 = values[4][2]; Cell43 = values[4][3];
    }

    public double[] ToArray()
    {
        return new double[] {
            Cell00, Cell01, Cell02, Cell03,
            Cell10, Cell11, Cell12, Cell13,
            Cell20, Cell21, Cell22, Cell23,
            Cell30, Cell31, Cell32, Cell33,
            Cell40, Cell41, Cell42, Cell43
        };
    }

    public double[,] ToMatrix()
    {
        return new double[,] {
            { Cell00, Cell01, Cell02, Cell03 },
            { Cell10, Cell11, Cell12, Cell13 },
            { Cell20, Cell21, Cell22, Cell23 },
            { Cell30, Cell31, Cell32, Cell33 },
            { Cell40, Cell41, Cell42, Cell43 }
        };
    }

    public double[][] ToJaggedArray()
    {
        return new double[][] {
            new double[] { Cell00, Cell01, Cell02, Cell03 },
            new double[] { Cell10, Cell11, Cell12, Cell13 },
            new double[] { Cell20, Cell21, Cell22, Cell23 },
            new double[] { Cell30, Cell31, Cell32, Cell33 },
            new double[] { Cell40, Cell41, Cell42, Cell43 }
        };
    }
}
