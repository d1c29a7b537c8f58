namespace DrabeTra
{
    public class DrabeTra_CMS
    {
        //网站地址，末尾带 "/"
        public string Hope_Sitwww
        {
            get { return new SolsaLio_DB().System_Http() + "/"; }
        }
    }
}
