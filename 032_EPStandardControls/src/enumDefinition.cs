namespace EPStandardControls
{
}//end namespace
