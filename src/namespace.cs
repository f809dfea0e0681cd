namespace LControl {
}
