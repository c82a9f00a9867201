/*
 * Builds random names letter by letter from a 28 by 28 table of weights loaded from namegen.bin.
 * The row is the previous letter (row 0 at the start) and the chosen column gives the next letter.
 * Instance creates the shared generator and loads its table on first use. GetName then repeats
 * whole draws until the vowel share of the result falls in range.
 */
using System.IO;
using System.Text;
using Microsoft.DirectX.DirectDraw;

public class NameGen
{
    private static NameGen nameGen = null;
    private double[,] _letterProbabilities;

    public static NameGen Instance()
    {
        if (nameGen == null)
        {
            nameGen = new NameGen();
            nameGen.LoadProfile(DXUtil.MediaPath + "namegen.bin");
        }
        return nameGen;
    }

    public NameGen()
    {
        _letterProbabilities = new double[28, 28];
    }

    /// <summary>
    /// Reads 28 x 28 = 784 doubles in row-major order, 8 bytes each, so a shorter file throws
    /// EndOfStreamException.
    /// </summary>
    public void LoadProfile(string fileName)
    {
        FileStream fs = new FileStream(fileName, FileMode.Open,
            FileAccess.Read);

        BinaryReader br = new BinaryReader(fs);
            
        for (int n=0; n<_letterProbabilities.GetLength(0); n++)
        {
            for (int m=0; m<_letterProbabilities.GetLength(1); m++)
            {
                _letterProbabilities[n, m] = br.ReadDouble();
            }
        }

        br.Close();
        fs.Close();

    }

    /// <summary>
    /// Returns the share of the vowels A, E, I, O and U; "KARON" gives 2 / 5 = 0.4.
    /// </summary>
    private double VokVerteilung(string word)
    {
        int n;
        int len = word.Length;
        int anzahl = 0;

        for(n=0;n<len;n++)
            if(word[n]=='A' || word[n]=='E' || word[n]=='I' || 
                word[n]=='O' || word[n]=='U')
                anzahl++;

        return((double) anzahl/len);
    }    

    public string GetName(int nameLen)
    {
        double r, sum;
        int m, n, v;

        StringBuilder strBuilder = new StringBuilder();

        do
        {
            v = 0;
            strBuilder.Length = 0;

            for (n=0; n<nameLen; n++)
            {
                // Walks row v, adding up weights until the total reaches r. m is the first column
                // where it does, or 28 if the row never does.
                r = ExURandom.rand.NextDouble();
                sum = 0;
        
                for (m=0; m<28; ++m)
                {
                    sum += _letterProbabilities[v,m];
                    if (sum >= r) break;
                }
                if (sum == 1 && m==0)
                {
                    v = (v + 1) % 27;
                }
                if (m==0 && n>4)
                {
                    break;
                }
                if (sum<r && n<4) n--;
                if (m==0 && n<4) n--;

                // beseitige 3 gleiche Buchstaben
                if (n>1 && strBuilder.Length>n-1 && strBuilder[n-2]==strBuilder[n-1] && strBuilder[n-1]==m+65-1)
                {
                    n--;
                }
                else if (sum>=r && m>0)
                {

                    // Column m maps to the character m + 64, so column 1 is 'A', and that column
                    // becomes the next row.
                    strBuilder.Append((char) (m+65-1));

                    v = m;
                }
            }

            r = VokVerteilung(strBuilder.ToString());
        }
        // a single letter is all vowel or none, so only longer names are held to the ratio
        while(nameLen > 1 && (r<0.25 || r>0.55));
        return strBuilder.ToString();
    }
}
